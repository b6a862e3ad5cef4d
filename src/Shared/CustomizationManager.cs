using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using GuiShared;
using GuiShared.Events;
using GuiShared.ServiceInterface;
using GuiShared.ViewModels;
using Newtonsoft.Json;
using ToolControl.Database;
using ToolControl.Database.Getters;
using ToolControlGUI.Dashboard;
using ToolControlSystem.Enums;
using ToolControlSystem.EventLog;
using ToolControlSystem.Wcf;
using Common;
using Common.EventAggregator.Events;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// Container of the current dashboard <c>WcfCustomization</c>s for the global location and the
    /// current Employee. Used to provide the <c>List&lt;CustomDashboardWidget&gt;</c> to display on
    /// each console.
    /// </summary>
    public class CustomizationManager : IDisposable
    {
        /// <summary>
        /// Choice of refresh paths for retrieving <c>WcfCustomization</c>. If the connection to the service
        /// is already open, use <c>RefreshOptions.Service</c>, otherwise use <c>RefreshOptions.Database</c>.
        /// </summary>
        public enum RefreshOptions
        {
            /// <summary>
            /// DefaultsOnly never reads stored customizations, so every getter returns the built-in
            /// widgets.
            /// </summary>
            DefaultsOnly,
            Database,
            Service
        }

        #region Instance Members
        
        /// <summary>
        /// The refresh setting for the <c>CustomizationManager</c> to execute by default. If it is
        /// <c>RefreshOptions.DefaultsOnly</c>, that is the only option that will ever be executed. Otherwise, 
        /// it will specify whether to use a database connection or the service interface to query the latest
        /// customizations when <c>CustomizationUpdateEvent</c> is emitted.
        /// </summary>
        private readonly RefreshOptions mRefreshOption;

        /// <summary>
        /// Deserialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>AdminGui</c>.
        /// </summary>
        private List<CustomDashboardWidget> mEmployeeAdminDashboardCustom;
        /// <summary>
        /// Serialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>AdminGui</c>.
        /// </summary>
        private WcfCustomization mEmployeeAdminDashboardSerialized;

        /// <summary>
        /// Deserialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>AdminGui</c>.
        /// </summary>
        private List<CustomDashboardWidget> mGlobalAdminDashboardCustom;
        /// <summary>
        /// Serialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>AdminGui</c>.
        /// </summary>
        private WcfCustomization mGlobalAdminDashboardSerialized;

        /// <summary>
        /// Deserialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>ToolCribGui</c>.
        /// </summary>
        private List<CustomDashboardWidget> mEmployeeToolCribDashboardCustom;
        /// <summary>
        /// Serialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>ToolCribGui</c>.
        /// </summary>
        private WcfCustomization mEmployeeToolCribDashboardSerialized;

        /// <summary>
        /// Deserialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>ToolCribGui</c>.
        /// </summary>
        private List<CustomDashboardWidget> mGlobalToolCribDashboardCustom;
        /// <summary>
        /// Serialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>ToolCribGui</c>.
        /// </summary>
        private WcfCustomization mGlobalToolCribDashboardSerialized;

        /// <summary>
        /// Deserialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>PortalGui</c>.
        /// </summary>
        private List<CustomDashboardWidget> mGlobalPortalDashboardCustom;
        /// <summary>
        /// Serialized <c>List&lt;CustomDashboardWidget&gt;</c> for displaying on the <c>PortalGui</c>.
        /// </summary>
        private WcfCustomization mGlobalPortalDashboardSerialized;
        
        /// <summary>
        /// Container for the DMI.
        /// </summary>
        private readonly IDisplayManagerBase mInfo;

        #region Lazy-loaded Properties from mXXXXXXDashboardSerialized
        /// <summary>
        /// Each lazy property deserializes its customization once and caches the list.
        /// Refresh(list, list) resets the cache to null so the next get re-reads it; both hold
        /// mCacheLock, so a get never keeps a list read from data that a refresh replaced. Because
        /// GetCustomizedDashboard never returns null, one deserialization per refresh is enough.
        /// </summary>
        private List<CustomDashboardWidget> EmployeeAdminDashboardCustom
        {
            get
            {
                lock (mCacheLock)
                {
                    if (mEmployeeAdminDashboardCustom == null)
                    {
                        mEmployeeAdminDashboardCustom = GetCustomizedDashboard(mEmployeeAdminDashboardSerialized, GuiTypes.AdminGui);
                    }
                    return mEmployeeAdminDashboardCustom;
                }
            }
        }

        private List<CustomDashboardWidget> GlobalAdminDashboardCustom
        {
            get
            {
                lock (mCacheLock)
                {
                    if (mGlobalAdminDashboardCustom == null)
                    {
                        mGlobalAdminDashboardCustom = GetCustomizedDashboard(mGlobalAdminDashboardSerialized, GuiTypes.AdminGui);
                    }
                    return mGlobalAdminDashboardCustom;
                }
            }
        }

        private List<CustomDashboardWidget> EmployeeToolCribDashboardCustom
        {
            get
            {
                lock (mCacheLock)
                {
                    if (mEmployeeToolCribDashboardCustom == null)
                    {
                        mEmployeeToolCribDashboardCustom = GetCustomizedDashboard(mEmployeeToolCribDashboardSerialized, GuiTypes.ToolCribGui);
                    }
                    return mEmployeeToolCribDashboardCustom;
                }
            }
        }

        private List<CustomDashboardWidget> GlobalToolCribDashboardCustom
        {
            get
            {
                lock (mCacheLock)
                {
                    if (mGlobalToolCribDashboardCustom == null)
                    {
                        mGlobalToolCribDashboardCustom = GetCustomizedDashboard(mGlobalToolCribDashboardSerialized, GuiTypes.ToolCribGui);
                    }
                    return mGlobalToolCribDashboardCustom;
                }
            }
        }

        private List<CustomDashboardWidget> GlobalPortalDashboardCustom
        {
            get
            {
                lock (mCacheLock)
                {
                    if (mGlobalPortalDashboardCustom == null)
                    {
                        mGlobalPortalDashboardCustom = GetCustomizedDashboard(mGlobalPortalDashboardSerialized, GuiTypes.Portal);
                    }
                    return mGlobalPortalDashboardCustom;
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Ensure that a refresh event can only run once and forces other tasks to wait.
        /// </summary>
        private readonly object mRefreshLock = new object();

        /// <summary>
        /// Keeps a lazy get from caching the list of a customization that a refresh is replacing.
        /// </summary>
        private readonly object mCacheLock = new object();

        #region Constructor, Destructor, and Initializer

        /// <summary>
        /// Create the <c>CustomizationManager</c> for a running console instance. The customizations are
        /// loaded immediately when <c>refreshStyle</c> is <c>RefreshOptions.Database</c> and a connection
        /// string is available, otherwise the defaults are used until the next refresh.
        /// </summary>
        /// <param name="info">Interface for the calling console</param>
        /// <param name="refreshStyle">Prefer initial load type</param>
        public CustomizationManager(IDisplayManagerBase info, RefreshOptions refreshStyle = RefreshOptions.DefaultsOnly)
        {
            mInfo = info;
            mRefreshOption = refreshStyle;

            // With the Service option the constructor does not contact the service. The defaults
            // stay in place until the first refresh triggered by a CustomizationUpdateEvent or by
            // a direct call to Refresh().
            if (refreshStyle == RefreshOptions.Database && info.DbConnectionString != null)
            {
                Refresh();
            }
            else
            {
                Refresh(null, null);
            }

            // The handler runs on a background thread and can overlap a refresh started elsewhere,
            // which is why Refresh() takes a lock. Dispose must be called to detach this
            // subscription.
            mInfo.EventManager.GetEvent<CustomizationUpdateEvent>()
                .Subscribe(OnCustomizationUpdated, ThreadOption.BackgroundThread, true);
        }

        public void Dispose()
        {
            mInfo.EventManager.GetEvent<CustomizationUpdateEvent>().Unsubscribe(OnCustomizationUpdated);
        }
        #endregion

        private void RefreshFromDatabase()
        {
            List<WcfCustomization> employeeCustoms;
            List<WcfCustomization> locationCustoms;
            
            using (DbConnection dbc = DalFactory.GetDbConnection(mInfo.DbConnectionString))
            {
                dbc.Open();
                WcfCustomizationGetter g = new WcfCustomizationGetter(dbc);
                // Employee customizations are read for the current employee, and global ones for
                // the root location only. Other locations are never consulted.
                employeeCustoms = g.FilterByDefaultForEmployeeId(mInfo.CurrentEmployee.Id);
                locationCustoms = g.FilterByDefaultForLocationId(EventLog.ROOT_LOCATION_ID);
            }
            
            Refresh(employeeCustoms, locationCustoms);
        }

        private void RefreshFromService()
        {
            DbSyncer dh = new DbSyncer(mInfo);
            // The locked placeholder employee gets no employee customizations, so every console
            // falls back to the global layouts.
            List<WcfCustomization> employeeCustoms = mInfo.CurrentEmployee.Id == EmployeeDefaults.EmployeeLocked.Id ? new List<WcfCustomization>(0) : dh.StreamCustomizations(mInfo.CurrentEmployee.Id);
            List<WcfCustomization> locationCustoms = dh.StreamCustomizations(locationId: EventLog.ROOT_LOCATION_ID);
            Refresh(employeeCustoms, locationCustoms);
        }

        private void OnCustomizationUpdated(int customizationId)
        {
            Log.Write($"Customization ID {customizationId} updated ... refreshing");
            Refresh();
        }

        #region Refresh Customization
        /// <summary>
        /// Prefer refreshing via <c>mRefreshOption</c> 
        /// </summary>
        public void Refresh()
        {
            // Ensure refresh can't overlap by locking until finished.
            lock (mRefreshLock)
            {
                // Any failure while loading, whether connection, query or service, resets
                // everything to defaults instead of keeping the previous data. The refreshed event
                // is published in every case, including after a failure.
                try
                {
                    switch (mRefreshOption)
                    {
                        case RefreshOptions.DefaultsOnly:
                            Refresh(null, null);
                            break;
                        case RefreshOptions.Database:
                            RefreshFromDatabase();
                            break;
                        case RefreshOptions.Service:
                            RefreshFromService();
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Override customization data by the defaults.
                    Log.Write(e);
                    Refresh(null, null);
                }

                // Notify listeners.
                mInfo.EventManager.GetEvent<CustomizationsRefreshedEvent>().Publish(null);
            }
        }

        /// <summary>
        /// A null list, or a list with no entry of a type, leaves that slot null, and its getter
        /// then returns defaults. If several entries share a type, the first one wins.
        /// </summary>
        private void Refresh(List<WcfCustomization> employeeCustomsList, List<WcfCustomization> locationCustomsList)
        {
            lock (mCacheLock)
            {
                mEmployeeAdminDashboardSerialized = employeeCustomsList?.FirstOrDefault(c => c.CustomizationType == CustomizationTypes.AdminGuiDashboard);
                mEmployeeToolCribDashboardSerialized = employeeCustomsList?.FirstOrDefault(c => c.CustomizationType == CustomizationTypes.ToolCribGuiDashboard);
                mGlobalAdminDashboardSerialized = locationCustomsList?.FirstOrDefault(c => c.CustomizationType == CustomizationTypes.AdminGuiDashboard);
                mGlobalToolCribDashboardSerialized = locationCustomsList?.FirstOrDefault(c => c.CustomizationType == CustomizationTypes.ToolCribGuiDashboard);
                mGlobalPortalDashboardSerialized = locationCustomsList?.FirstOrDefault(c => c.CustomizationType == CustomizationTypes.PortalGuiDashboard);
                // The caches are cleared after the serialized values are replaced, so a later get
                // deserializes the new data.
                mEmployeeAdminDashboardCustom = null;
                mGlobalAdminDashboardCustom = null;
                mEmployeeToolCribDashboardCustom = null;
                mGlobalToolCribDashboardCustom = null;
                mGlobalPortalDashboardCustom = null;
            }
        }
        #endregion

        /// <summary>
        /// Create the list of custom-widgets to display by reading <c>custom.SerializedData</c>. If the
        /// customization is missing, fails validation or cannot be read, the default widgets of
        /// <c>guiType</c>, the console the customization is for, are returned.
        /// </summary>
        public List<CustomDashboardWidget> GetCustomizedDashboard(WcfCustomization custom, GuiTypes guiType)
        {
            if (custom != null)
            {
                try
                {
                    // Null SerializedData, malformed JSON, or a validation exception all land in
                    // the catch block and yield defaults.
                    List<CustomDashboardWidget> dashboardWidgets = JsonConvert.DeserializeObject<List<CustomDashboardWidget>>(custom.SerializedData);
                    var validationErrors = CustomDashboardWidget.Validate(dashboardWidgets, custom.CustomizationType);
                    if (validationErrors.Count > 0)
                    {
                        Log.Write(string.Join("\n", validationErrors.Select(e => e.LogInfo())));
                        return DefaultDashboardWidgets(guiType);
                    }
                    return dashboardWidgets;
                }
                catch (Exception e)
                {
                    Log.Write(e);
                }
            }
            return DefaultDashboardWidgets(guiType);
        }

        /// <summary>
        /// Get the custom dashboard widget definition applicable to the specified guiType and employee/location.
        /// </summary>
        /// <param name="guiType">Console to retrieve customization from</param>
        /// <param name="isForCurrentEmployee">True if Employee option is selected in the SettingsOverlayAdminVM</param>
        /// <returns>Collection of custom dashboard widgets</returns>
        public List<CustomDashboardWidget> GetDashboardCustomizationTarget(GuiTypes guiType, bool isForCurrentEmployee)
        {
            switch (guiType)
            {
                case GuiTypes.AdminGui:
                    // Portal has no employee scope, so isForCurrentEmployee is ignored there.
                    return isForCurrentEmployee ? EmployeeAdminDashboardCustom : GlobalAdminDashboardCustom;
                case GuiTypes.ToolCribGui:
                    return isForCurrentEmployee ? EmployeeToolCribDashboardCustom : GlobalToolCribDashboardCustom;
                case GuiTypes.Portal:
                    return GlobalPortalDashboardCustom;
                case GuiTypes.ToolMonitor:
                case GuiTypes.LocalClient:
                case GuiTypes.Setup:
                    // These consoles have no dashboard customization, and asking for one throws.
                    // Values added to GuiTypes later also throw, from the default branch.
                    throw new NotSupportedException(guiType.ToString());
                default:
                    throw new NotImplementedException(guiType.ToString());
            }
        }

        /// <summary>
        /// Invoke the JSON Serialize method for the supplied dashboard widget list.
        /// </summary>
        /// <param name="dashboardWidgets">List of custom dashboard widgets that needs to be serialized</param>
        public static string SerializeCustomDashboard(List<CustomDashboardWidget> dashboardWidgets)
        {
            return JsonConvert.SerializeObject(dashboardWidgets);
        }

        /// <summary>
        /// Get the original set of widgets for the supplied GuiType.
        /// </summary>
        public static List<CustomDashboardWidget> DefaultDashboardWidgets(GuiTypes guiType)
        {
            // The numbers read as column, row, width and height, and each layout tiles without
            // gaps. In AdminGui and ToolCribGui the first row is 4 + 6 + 6 = 16 columns and the
            // second row is 3 + 3 + 3 + 7 = 16 columns. In Portal, Tools is 8 wide and 12 high,
            // and below it sit Reports and Announcements, 3 + 5 = 8 wide, starting at row 12.
            switch (guiType)
            {
                case GuiTypes.Portal:
                    return new List<CustomDashboardWidget>
                    {
                        new CustomDashboardWidget(DashboardWidgetTypes.Tools, 0, 0, 8, 12),
                        new CustomDashboardWidget(DashboardWidgetTypes.Reports, 0, 12, 3, 4),
                        new CustomDashboardWidget(DashboardWidgetTypes.Announcements, 3, 12, 5, 4)
                    };
                case GuiTypes.AdminGui:
                case GuiTypes.ToolCribGui:
                    return new List<CustomDashboardWidget>
                    {
                        new CustomDashboardWidget(DashboardWidgetTypes.CheckedOut, 0, 0, 4, 4),
                        new CustomDashboardWidget(DashboardWidgetTypes.FaultTagCounts, 4, 0, 6, 4),
                        new CustomDashboardWidget(DashboardWidgetTypes.ManualConditions, 10, 0, 6, 4),
                        new CustomDashboardWidget(DashboardWidgetTypes.Reports, 0, 4, 3, 4),
                        new CustomDashboardWidget(DashboardWidgetTypes.Requests, 3, 4, 3, 4),
                        new CustomDashboardWidget(DashboardWidgetTypes.Background, 6, 4, 3, 4),
                        new CustomDashboardWidget(DashboardWidgetTypes.Announcements, 9, 4, 7, 4)

                    };
                case GuiTypes.ToolMonitor:
                case GuiTypes.LocalClient:
                case GuiTypes.Setup:
                    // Consoles without a dashboard get an empty list rather than null.
                    return new List<CustomDashboardWidget>();
                default:
                    throw new NotImplementedException(guiType.ToString());
            }
        }

        /// <summary>
        /// Check whether the supplied <c>GuiType</c> supports <c>WcfCustomization</c> of type
        /// <c>CustomizationTypes.EmployeeCustomization</c>.
        /// </summary>
        /// <param name="guiType">Current console calling the method</param>
        /// <returns>True if the current console supports Employee Customization</returns>
        public static bool SupportsEmployeeCustomization(GuiTypes guiType)
        {
            switch (guiType)
            {
                case GuiTypes.AdminGui:
                case GuiTypes.ToolCribGui:
                    return true;
                // Portal supports only the global scope, which matches the Portal branches of the
                // getters above.
                case GuiTypes.Portal:
                    return false;
                case GuiTypes.ToolMonitor:
                case GuiTypes.LocalClient:
                case GuiTypes.Setup:
                    return false;
                default:
                    throw new NotImplementedException(guiType.ToString());
            }
        }

        /// <summary>
        /// Get the Serialized version of the custom dashboard requested by the specified guiType and scope.
        /// This will never return a non-null value after <c>RefreshOptions.DefaultsOnly</c> has been returned.
        /// </summary>
        /// <param name="guiType">Console to retrieve customization from</param>
        /// <param name="isEmployeeCustom">True if Employee option is selected, otherwise the global value will be returned</param>
        public WcfCustomization GetTargetSerializedDashboard(GuiTypes guiType, bool isEmployeeCustom)
        {
            switch (guiType)
            {
                case GuiTypes.AdminGui:
                    return isEmployeeCustom ? mEmployeeAdminDashboardSerialized : mGlobalAdminDashboardSerialized;
                case GuiTypes.ToolCribGui:
                    return isEmployeeCustom ? mEmployeeToolCribDashboardSerialized : mGlobalToolCribDashboardSerialized;
                case GuiTypes.Portal:
                    // Portal has no employee customization, so asking for the employee scope
                    // returns null.
                    return isEmployeeCustom ? null : mGlobalPortalDashboardSerialized;
                case GuiTypes.ToolMonitor:
                case GuiTypes.LocalClient:
                case GuiTypes.Setup:
                    return null;
                default:
                    throw new NotImplementedException(guiType.ToString());
            }
        }

        /// <summary>
        /// Get the Deserialized list of dashboard widget definitions for the specified employee/employee and guiType.
        /// The deserialized lists are created on the first get call and cached afterwards.
        /// </summary>
        public List<CustomDashboardWidget> GetEffectiveDisplayDashboardWidgets(GuiTypes guiType)
        {
            switch (guiType)
            {
                case GuiTypes.AdminGui:
                    // The mere presence of an employee customization decides the scope. If that
                    // customization is invalid, the console shows the built-in defaults, not the
                    // global layout.
                    return mEmployeeAdminDashboardSerialized != null ? EmployeeAdminDashboardCustom : GlobalAdminDashboardCustom;
                case GuiTypes.ToolCribGui:
                    return mEmployeeToolCribDashboardSerialized != null ? EmployeeToolCribDashboardCustom : GlobalToolCribDashboardCustom;
                case GuiTypes.Portal:
                    return GlobalPortalDashboardCustom;
                case GuiTypes.ToolMonitor:
                case GuiTypes.LocalClient:
                case GuiTypes.Setup:
                    // Consoles without a dashboard return null here, whereas
                    // DefaultDashboardWidgets returns an empty list for them.
                    return null;
                default:
                    throw new NotImplementedException(guiType.ToString());
            }
        }
    }
}
