using System;
using GuiShared.Events;
using ToolControlSystem.Enums;
using ToolControlSystem.Interfaces;
using ToolControlSystem.Wcf;

namespace GuiShared
{
    /// <summary>
    /// How <see cref="IDisplayManagerInfo.ErrorHandlerFactory"/> treats an exception once it is logged.
    /// </summary>
    public enum HandlerType
    {
        /// <summary>
        /// The error is shown to the user.
        /// </summary>
        User,
        /// <summary>
        /// The error is rethrown to the caller.
        /// </summary>
        Throw
    }

    public delegate void ErrorHandler(Action action, ConditionLocations location, HandlerType handlerType);

    /// <summary>
    /// What every console shares with the managers: its type, its database, its employee, its events
    /// and its connection to the service.
    /// </summary>
    public interface IDisplayManagerBase
    {
        GuiTypes GuiType { get; }
        string DbConnectionString { get; }
        WcfEmployee CurrentEmployee { get; }
        EventAggregator EventManager { get; }

        /// <summary>
        /// Null while the console has no connection to the service.
        /// </summary>
        IStreamInterface StreamInterface { get; }
        string StreamToken { get; }
        WcfServiceInfo ServiceInfo { get; }
    }

    public interface IDisplayManagerInfo : IDisplayManagerBase
    {
        /// <summary>
        /// Runs the action; an exception is logged and then handled as handlerType says.
        /// </summary>
        void ErrorHandlerFactory(Action action, ConditionLocations location, HandlerType handlerType = HandlerType.User);

        ServiceWrapper ServiceWrapper { get; }

        OverlayManager OverlayManager { get; }
    }
}
