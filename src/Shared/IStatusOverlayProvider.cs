using System;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// Wrapper class for a status overlay.  Classes derived from this must signal Finished when finished so the parent class
    /// can clean up
    /// </summary>
    public interface IStatusOverlayProvider
    {
        /// <summary>
        /// Implementers must raise Finished when done, or the parent never cleans up the overlay.
        /// </summary>
        event Action<string> StatusUpdated; // for simple string updates
        event Action Finished;
        /// <summary>
        /// Nothing is reported until Start is called.
        /// </summary>
        void Start();
    }
}
