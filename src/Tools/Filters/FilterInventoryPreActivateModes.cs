namespace ToolControlGUI.Tools.Filters
{
    /// <summary>
    /// Used to specify a pre filter before rebuilding a grid
    /// </summary>
    public enum FilterInventoryPreActivateModes //used for splash and TSA
    {
        /// <summary>
        /// Filter applied before the grid is rebuilt, used on splash and TSA entry.
        /// </summary>
        NoFilter,
        Alerts,
        IssuedTools,
        IssuedConsumables,
        ManagedOutOfBox,
        NeedsVerifyOrConfirm,
        ShowAllToolStatuses,
        ShowDeviceStatus,
    }
}
