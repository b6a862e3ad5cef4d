namespace ToolControlGUI.Shared.FileManagement
{
    /// <summary>
    /// Used as the argument for general purpose file pickers: 
    /// SystemUtils.OpenFileDialog(...)
    /// FilePickerControl
    /// </summary>
    public enum FilePickerTypes
    {
        /// <summary>
        /// The picker type decides which file kinds the shared pickers offer.
        /// </summary>
        All,
        Image,
        Spreadsheet,
        License,
        SoftwareUpdate,
        Diagnostics,
        FoamFile,
        LegacyDeviceImportData,
        LegacyServiceImportData,
        RfIdeasBadgeFormatFile
    }
}
