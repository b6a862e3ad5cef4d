/*
 * Holds fixed English interface text; UnsavedChangesWarning always returns the same sentence.
 */
namespace ToolControlSystem.LocalizedText
{
    public static class GUIStrings
    {
        public static string UnsavedChangesWarning => "There are unsaved changes that cannot be saved from here. Save or discard them first.";
    }
}
