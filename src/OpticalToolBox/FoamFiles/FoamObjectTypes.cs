/*
 * Categories of foam object, with Error in the same set.
 */
namespace ToolControlGUI.OpticalToolBox.FoamFiles
{
    public enum FoamObjectTypes
    {
        Silhouette,
        Pallet,
        Notch,
        Channel,
        Hole,
        Error
    }
}
