namespace ToolControlGUI.Shared
{
    /// <summary>
    /// Used in certain places for a TryCast, but also by writing this interface we force a class to use the
    /// property CloseOverlayCommand
    /// </summary>
    /// <typeparam name="T_CONTENT"></typeparam>
    public interface IStandardOverlay<T_CONTENT> where T_CONTENT : class
    {
        /// <summary>
        /// Frame of an overlay, typed by the content view model it hosts.
        /// </summary>
        T_CONTENT ContentVM { get; }
        bool IsHorizontallyMaximized { get; }
        /// <summary>
        /// TestInfo is meant to be shown only when DisplayTestInfo is true.
        /// </summary>
        string TestInfo { get; }
        bool DisplayTestInfo { get; }
    }
}
