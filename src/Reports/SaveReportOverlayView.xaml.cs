using System.Windows.Controls;

namespace ToolControlGUI.Reports
{
    /// <summary>
    /// Interaction logic for SaveReportOverlayView.xaml
    /// </summary>
    public partial class SaveReportOverlayView : UserControl
    {
        /// <summary>
        /// Visual host for SaveReportOverlayVM; it holds no logic of its own.
        /// </summary>
        public SaveReportOverlayView()
        {
            InitializeComponent();
        }
    }
}
