/*
 * The view's code-behind does nothing beyond InitializeComponent, which loads the view's markup
 * content.
 */
using System.Windows.Controls;

namespace ToolControlGUI.Shared.SelectorButtons
{
    /// <summary>
    /// Visual host for DialogUnsavedChangesVM.
    /// </summary>
    public partial class DialogUnsavedChangesView : UserControl
    {
        public DialogUnsavedChangesView()
        {
            InitializeComponent();
        }
    }
}
