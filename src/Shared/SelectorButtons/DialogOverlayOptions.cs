namespace ToolControlGUI.Shared.SelectorButtons
{
    /// <summary>
    /// Used to show a dialog in a panel instead of inbound show dialog since the class already is using an overlay
    /// </summary>
    public enum DialogOverlayOptions
    {
        /// <summary>
        /// Dialogs shown inside a panel, since the caller already uses an overlay and cannot open a
        /// modal one.
        /// </summary>
        SaveChangesPrompt,
    }
}
