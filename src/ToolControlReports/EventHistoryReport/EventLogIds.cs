using System;
using System.Collections.Generic;

namespace ToolControlReports.EventHistoryReport
{
    /// <summary>
    /// The ids held by an EVENT_ID cell, which the event history writes as "COLUMN=id" pairs joined
    /// by ';', for example "EVENT_LOG_ITEM_ID=1;OLD_MASTER_TOOL_ID=4;NEW_MASTER_TOOL_ID=5".
    /// </summary>
    public class EventLogIds
    {
        public enum EventLogIdColumns
        {
            EVENT_LOG_ITEM_ID,
            OLD_MASTER_TOOL_ID,
            NEW_MASTER_TOOL_ID,
            OLD_COMPONENT_TYPE_ID,
            NEW_COMPONENT_TYPE_ID,
            LOCATION_ID,
            NEW_LOCATION_ID,
            EXTRA_ID1,
            EXTRA_ID2,
            INVENTORY_VALUE_ID
        }

        /// <param name="eventId">The EVENT_ID cell</param>
        /// <param name="eventText">The event's text, if known</param>
        /// <param name="eventTime">When the event happened</param>
        public EventLogIds(string eventId, string eventText, DateTime eventTime)
        {
            foreach (EventLogIdColumns column in Enum.GetValues(typeof(EventLogIdColumns)))
                Items[column] = null;

            foreach (var pair in eventId.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=');
                Items[(EventLogIdColumns)Enum.Parse(typeof(EventLogIdColumns), parts[0].Trim())] = int.Parse(parts[1]);
            }
        }

        /// <summary>
        /// Every column, null where the cell holds no id for it.
        /// </summary>
        public Dictionary<EventLogIdColumns, int?> Items { get; } = new Dictionary<EventLogIdColumns, int?>();
    }
}
