/*
 * Declares a routed-event args type, a device-overlay interface over IStandardOverlay for class
 * content, and an abstract class, none of which adds members.
 */
using System.Windows;

namespace ToolControlGUI.Shared
{
    public class TimeSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
    }

    public interface IStandardDeviceOverlay<T_CONTENT> : IStandardOverlay<T_CONTENT> where T_CONTENT : class
    {
    }

    public abstract class AbstractStandardDeviceOverlayVM
    {
    }
}
