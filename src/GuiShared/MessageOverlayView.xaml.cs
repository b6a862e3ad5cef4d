using System.Windows.Controls;

namespace GuiShared
{
    /// <summary>
    /// Visual host for MessageOverlayVM.
    /// </summary>
    public partial class MessageOverlayView : UserControl
    {
        public MessageOverlayView()
        {
            InitializeComponent();
        }
    }
}
