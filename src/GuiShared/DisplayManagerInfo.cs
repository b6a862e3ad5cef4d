/*
 * Keeps the console's settings, events, overlays and service access in one object.
 * ErrorHandlerFactory is the shared error path that commands and background tasks go through.
 */
using System;
using Common;
using GuiShared.Events;
using ToolControlSystem.Enums;
using ToolControlSystem.Interfaces;
using ToolControlSystem.Wcf;

namespace GuiShared
{
    /// <summary>
    /// The console's <see cref="IDisplayManagerInfo"/>, created by the console with its settings.
    /// </summary>
    public class DisplayManagerInfo : IDisplayManagerInfo
    {
        public DisplayManagerInfo(GuiTypes guiType, string dbConnectionString)
        {
            GuiType = guiType;
            DbConnectionString = dbConnectionString;
        }

        public GuiTypes GuiType { get; }
        public string DbConnectionString { get; }
        /// <summary>
        /// Until the console sets an employee, this holds the locked default.
        /// </summary>
        public WcfEmployee CurrentEmployee { get; set; } = EmployeeDefaults.EmployeeLocked;
        public EventAggregator EventManager { get; } = new EventAggregator();
        public IStreamInterface StreamInterface { get; set; }
        public string StreamToken { get; set; }
        public WcfServiceInfo ServiceInfo { get; set; }
        public ServiceWrapper ServiceWrapper { get; } = new ServiceWrapper();
        public OverlayManager OverlayManager { get; } = new OverlayManager();

        public void ErrorHandlerFactory(Action action, ConditionLocations location, HandlerType handlerType = HandlerType.User)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.Write(Log.Type.Error, $"{location}: {e}");
                // With Throw, the logged exception is rethrown with its original stack; with User,
                // it is swallowed and shown to the user.
                if (handlerType == HandlerType.Throw)
                    throw;

                // The message overlay is launched on this console's own OverlayManager, which
                // makes it the current overlay if nothing of higher priority is open.
                new MessageOverlayVM(e.Message, this).Launch();
            }
        }
    }
}
