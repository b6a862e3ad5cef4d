/*
 * Supplies a tool grid's primary header and whether location display is emphasized.
 */
namespace ToolControlGUI.Tools
{
    public interface IToolGridDevice
    {
        string PrimaryHeader { get; }
        bool EmphasizeLocationDisplay { get; }
    }
}
