using System;
using System.Threading.Tasks;
using System.Windows;
using Common;
using ToolControlSystem.Enums;

namespace GuiShared
{
    public static class ThreadHelper
    {
        /// <summary>
        /// Runs the action on a pool thread; an exception is only logged.
        /// </summary>
        public static Task BackgroundTaskWithExceptionLoggingAsync(Action action)
        {
            return Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log.Write(e);
                }
            });
        }

        /// <summary>
        /// Runs the action on a pool thread through the console's error handler, which shows an
        /// exception to the user.
        /// </summary>
        public static Task BackgroundTaskWithDisplayHandler(ConditionLocations location, IDisplayManagerInfo info, Action action)
        {
            return BackgroundTaskWithExceptionLoggingAsync(() => info.ErrorHandlerFactory(action, location));
        }

        /// <summary>
        /// Runs the action on the WPF dispatcher and waits for it; its exception comes back to the caller.
        /// </summary>
        public static void LaunchOnUIThreadWithExceptionsOnCallingThread(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
