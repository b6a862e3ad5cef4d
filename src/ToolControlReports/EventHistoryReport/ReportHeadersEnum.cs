namespace ToolControlReports.EventHistoryReport
{
    /// <summary>
    /// The columns of the event history reports; each is a column of the event_history table.
    /// </summary>
    public enum ReportHeadersEnum
    {
        EVENT_ID,
        LOCATION_ID,
        OUTER_HSL_OBJECT_ID,
        MASTER_TOOL_ID,
        COMPONENT_TYPE_ID,
        DATA_QUERY_PROFILE_ID,
        DESCRIPTION
    }
}
