using System;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// This is an interface for the Content of the overlay frame.
    /// Note the view model for the frame itself is IStandardOverlayVM (which in turn has an IStandardOverlayContent.
    /// Here's the deal.  The teacher we are now sending teachers back to there, for now, request to finish the overlay.  Once in the 
    /// pipeline we can never (should never) stop the teaching process other than just do it and report problems later.
    /// However let's create an interface for overlays for potential future overlays where we can verify that overlays are finishable
    /// </summary>
    public interface IStandardOverlayContent : IDisposable
    {
        /// <summary>
        /// Finish and cancel are two steps each: CanFinish or CanCancel gates the button, and the
        /// request may still return false to refuse.
        /// </summary>
        bool CanFinish { get; }
        bool FinishRequest();

        bool CanCancel { get; }
        bool CancelRequest();
        /// <summary>
        /// Raised when the content wants the frame to refresh its displayed info.
        /// </summary>
        event Action UpdateInfoRequested;
    }
}
