using System;
using System.Windows.Input;
using ToolControlSystem.Enums;

namespace GuiShared
{
    /// <summary>
    /// Command whose work runs through the console's error handler, with the location and handler
    /// type it was made with.
    /// </summary>
    public class AdvancedCommand : ICommand
    {
        private readonly ErrorHandler mErrorHandler;
        private readonly ConditionLocations mLocation;
        private readonly HandlerType mHandlerType;
        private readonly bool mRequiresParameter;

        /// <param name="requiresParameter">True when the command cannot run without a parameter</param>
        public AdvancedCommand(ErrorHandler errorHandler, ConditionLocations location, HandlerType handlerType, bool requiresParameter = false)
        {
            mErrorHandler = errorHandler;
            mLocation = location;
            mHandlerType = handlerType;
            mRequiresParameter = requiresParameter;
        }

        public Func<object, bool> CanExecuteDelegate { get; set; }
        public Action<object> ExecuteDelegate { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
            => (!mRequiresParameter || parameter != null) && (CanExecuteDelegate?.Invoke(parameter) ?? true);

        public void Execute(object parameter)
        {
            if (mRequiresParameter && parameter == null)
                return;

            mErrorHandler(() => ExecuteDelegate?.Invoke(parameter), mLocation, mHandlerType);
        }
    }
}
