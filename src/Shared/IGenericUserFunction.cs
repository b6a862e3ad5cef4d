/*
 * Display data for a user function: caption, subtext, background brush and its command.
 */
using System.Windows.Input;
using System.Windows.Media;

namespace ToolControlGUI.Shared
{
    public interface IGenericUserFunction
    {
        string Caption { get; }
        string SubText { get; }
        Brush BackgroundBrush { get; }
        ICommand SpecialCommand { get; }

    }
}
