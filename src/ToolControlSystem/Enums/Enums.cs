/*
 * Enumerations shared by the consoles, reports, conditions, dashboard customizations and hot
 * links. Member names reach text as they stand. ConditionInfo.LogInfo and
 * HotLinkNavigationInfo.LogInfo print them, and the report tests look for a ConditionCodes name in
 * the error message. Renaming a member therefore changes messages and logs.
 */
namespace ToolControlSystem.Enums
{
    /// <summary>
    /// The report tests show LocalClient answering a ToolHistory request at location 3 from its own
    /// database, while FWC at that location with no service gets a connection failure.
    /// </summary>
    public enum GuiTypes
    {
        FWC,
        AdminGui,
        ToolCribGui,
        Portal,
        ToolMonitor,
        LocalClient,
        Setup
    }

    public enum ReportTypes
    {
        ToolHistory,
        ToolLifeStatus,
        MasterToolConfigurations,
        SubToolReport,
        ActiveAssemblyReport,
        ShowComponentConnection,
        PartCatalog,
        PrintComponentType,
        EventConversion,
        MasterToolReport,
        InventoryValueHistory,
        ComponentGuiStatus,
        SetupLanguages,
        InventoryDetails
    }

    /// <summary>
    /// Where a condition arose.
    /// </summary>
    public enum ConditionLocations
    {
        Cla_ReportFactoryGetReportsInfo_Cancel,
        Cla_ReportDataDownloadVM_Execute,
        Cla_ReportDataDownloadVM_Execute_Service,
        Cla_ReportDataDownloadVM_ReportServiceGetter,
        /// <summary>
        /// ReportFactory.GetReportData throws ReportColumnOrderIsNull at this location when neither
        /// a report nor request.ReportXmlString gives the columns.
        /// </summary>
        Cla_ReportFactory_GetReportData,
        Cla_SaveReportOverlayVM_AnswerCommand,
        Cla_MessageOverlayVM_CloseCommand,
        Cla_DialogUnsavedChangesVM_AnswerCommand,
        Cla_DbSyncer_StreamCustomizations,
        Cla_CustomDashboardWidget_Validate,
        MainWindowHotLinkNavigationChanged,
        MainWindowUnsavedChangesTabHotLinkPromptHandleUsersChoice,
        MainWindowUnsavedChangesOverlayHotLinkPromptHandleUsersChoice,
        MainWindowTabControlSelectionChanged,
        MainWindowTabItemSwitchChangeSaveResponse
    }

    public enum ConditionCodes
    {
        ReportColumnOrderIsNull,
        /// <summary>
        /// The report tests expect this name in the message overlay when the service pull throws
        /// EndpointNotFoundException.
        /// </summary>
        ServicePingFailed,
        DashboardWidgetOutOfBounds,
        DashboardWidgetsOverlap
    }

    /// <summary>
    /// StreamServiceStandIn writes WcfCustomization with Newtonsoft's default settings, which put
    /// this enum out as its number, so member order is part of the streamed data.
    /// </summary>
    public enum CustomizationTypes
    {
        AdminGuiDashboard,
        ToolCribGuiDashboard,
        PortalGuiDashboard
    }

    public enum DashboardWidgetTypes
    {
        Tools,
        Reports,
        Announcements,
        CheckedOut,
        FaultTagCounts,
        ManualConditions,
        Requests,
        Background
    }

    public enum HotLinkMenuGroupTypes
    {
        Specific,
        ShowInBalmTreeTab,
        ShowNewDoorCountTab,
        ShowStatusLifeTab,
        ShowInHalmCompTab,
        ShowActiveAssembly,
        ViewReportConfigs
    }

    public enum HotLinkObjectTypes
    {
        Tool,
        ComponentType,
        MasterTool,
        InventoryLocation,
        StatusInstance,
        StatusInfo
    }

    /// <summary>
    /// Codes of the event log items, as the event history stores them.
    /// </summary>
    public enum EventLogItemIdCode
    {
        /// <summary>
        /// The test rows carry EVENT_LOG_ITEM_ID=1 alongside OLD_ and NEW_MASTER_TOOL_ID, and =2
        /// alongside OLD_ and NEW_COMPONENT_TYPE_ID.
        /// </summary>
        ASSEMBLY_CHANGED = 1,
        COMPONENT_INVENTORY_REPLACEMENT = 2
    }

    public enum Languages
    {
    }

    public enum LocationTypes
    {
        SlotGroup,
        SubLocation
    }
}
