using ToolControlSystem.Enums;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// A simple interface for try casting this
    /// </summary>
    public interface IDeviceMainControl
    {
        /// <summary>
        /// Lets callers try-cast a control to read its display language.
        /// </summary>
        Languages DisplayLanguage { get; }
    }
}
