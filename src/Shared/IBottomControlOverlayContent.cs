using System;
using System.Windows.Input;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// As of 6/2016, only used for Diagnostics
    /// </summary>
    public interface IBottomControlOverlayContent
    {
        /// <summary>
        /// Overlay content that raises Finished so the host can close the bottom control panel.
        /// </summary>
        string Title { get; }
        ICommand FinishCommand { get; }
        ICommand CancelCommand { get; }
        event EventHandler Finished;
    }
}
