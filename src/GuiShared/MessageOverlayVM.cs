/*
 * A priority-0 overlay with no parent that shows a message until CloseCommand finishes it through
 * the OverlayManager. Errors during close are rethrown, not shown as yet another message overlay.
 */
using System.Windows.Input;
using ToolControlSystem.Enums;

namespace GuiShared
{
    /// <summary>
    /// A message that stays shown until the user closes it.
    /// </summary>
    public class MessageOverlayVM : AbstractOverlayVM
    {
        public MessageOverlayVM(string message, IDisplayManagerInfo info)
            : base(info, 0, null)
        {
            Message = message;
            CloseCommand = new AdvancedCommand(
                info.ErrorHandlerFactory,
                ConditionLocations.Cla_MessageOverlayVM_CloseCommand,
                HandlerType.Throw)
            {
                ExecuteDelegate = x => OnFinished(),
            };
        }

        public string Message { get; }

        public ICommand CloseCommand { get; }
    }
}
