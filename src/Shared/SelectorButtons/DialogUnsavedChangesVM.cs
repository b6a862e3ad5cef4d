using System;
using System.Windows.Input;
using GuiShared;
using ToolControlSystem.Enums;

namespace ToolControlGUI.Shared.SelectorButtons
{
    /// <summary>
    /// Asks what to do with unsaved changes: the callback gets true to save, false not to save, and
    /// null when the dialog is closed.
    /// </summary>
    public class DialogUnsavedChangesVM : AbstractOverlayVM
    {
        private readonly Action<bool?> mCallback;

        public DialogUnsavedChangesVM(IDisplayManagerInfo info, Action<bool?> callback)
            : base(info, 0, null)
        {
            mCallback = callback;

            // The command parameter is the answer: true, false, or null for a closed dialog.
            AnswerCommand = new AdvancedCommand(
                info.ErrorHandlerFactory,
                ConditionLocations.Cla_DialogUnsavedChangesVM_AnswerCommand,
                HandlerType.User)
            {
                ExecuteDelegate = x =>
                {
                    OnFinished();
                    mCallback?.Invoke((bool?)x);
                },
            };
        }

        public ICommand AnswerCommand { get; }
    }
}
