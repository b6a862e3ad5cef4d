/*
 * Disposable camera source: reports how many cameras are active, selects one by index, hands
 * images to a registered callback and can expose a debug image with change notification.
 */
using System;
using System.Windows.Media.Imaging;

namespace ToolControlGUI.HardwareInterfaces.WebCam
{
    public interface ISecurityCameraProvider : IDisposable
    {
        event Action DebugImageUpdatedEvent;
        bool DebugImageOutEnabled { set; get; }
        BitmapSource DebugImage { get; }

        int ActiveCameraCount { get; }
        int TargetImageIndex { get; set; }

        void SetImageReadyCallback(Action<BitmapSource> imageReadyCallback);
        void RescanCameras();
    }
}
