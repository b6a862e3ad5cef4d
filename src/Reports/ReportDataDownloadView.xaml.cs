/*
 * Code-behind for the report download overlay's view; it only loads its XAML.
 */
using System.Windows.Controls;
using GuiShared;
using ToolControlGUI.Shared;
using ToolControlReports;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlGUI.Reports
{
    /// <summary>
    /// Interaction logic for ReportDataDownloadView.xaml
    /// </summary>
    public partial class ReportDataDownloadView : UserControl
    {
        public ReportDataDownloadView()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
