namespace ToolControlGUI.AdminClient
{
    /// <summary>
    /// Content of an admin tab that can hold unsaved changes.
    /// </summary>
    public interface IAdminTabItem
    {
        bool IsChanged { get; }

        /// <summary>
        /// False when the changes could not be saved.
        /// </summary>
        bool SaveChanges();
        void ClearChanges();
    }

    public interface IObjectEditorSubUI
    {
    }
}
