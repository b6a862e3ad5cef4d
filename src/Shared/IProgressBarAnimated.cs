/*
 * Exposes a show duration in milliseconds and an OnElapsed method.
 */
namespace ToolControlGUI.Shared
{
    public interface IProgressBarAnimated
    {
        double MilliSecsToShow { get; }
        void OnElapsed();
    }
}
