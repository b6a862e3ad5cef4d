namespace ToolControlGUI.Tools.ParentChild
{
    /// <summary>
    /// This is intended for user-facing tool child problems
    /// Makes assumption flat, one child device at most
    /// </summary>
    public enum ChildConditions
    {
        /// <summary>
        /// User-facing child problem for a tool, assuming a flat hierarchy with at most one child
        /// device.
        /// </summary>
        OK,
        Orphan,
        BelowMinQuantity,
        NeedsInstance
    }
}
