/*
 * Turns selected report rows into hot-link options that let the user jump from a row to the tool,
 * master tool, component type, location, status or report configuration it refers to. Values are
 * read by column name from cached column positions taken from the first row's table. A missing
 * column or a DBNull cell yields a default, which is -1 for integer ids. One constructor takes a
 * single row and feeds GetPrimaryNavigationOption; the other takes a list and feeds
 * GetHotLinkOptions. Event rows add further targets read from the event id through EventLogIds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ToolControlSystem.DisplayClasses;
using ToolControlSystem.Enums;
using ToolControlSystem.Interfaces;
using ToolControlReports.EventHistoryReport;

namespace ToolControlGUI.Reports
{
    public class ReportRowDataHotLinkListProvider : IHotLinkListProviderPlusNavigation
    {
        private readonly DataRowView mDataRow;
        private readonly List<DataRowView> mDataRows;
        /// <summary>
        /// Maps column name to ordinal. Column names within one DataTable are unique, so Add never
        /// meets a duplicate key.
        /// </summary>
        private readonly Dictionary<string, int> mColumnIndexes = new Dictionary<string, int>();

        public ReportRowDataHotLinkListProvider(DataRowView dataRow)
        {
            mDataRow = dataRow;
            LoadColumnIndexes(mDataRow);
        }


        public ReportRowDataHotLinkListProvider(List<DataRowView> dataRows)
        {
            mDataRows = dataRows;
            // All rows are read with the first row's column layout. An empty list leaves the map
            // empty, so every lookup returns its default.
            LoadColumnIndexes(dataRows.FirstOrDefault());
        }


        private void LoadColumnIndexes(DataRowView dataRow)
        {
            if (dataRow != null)
                foreach (DataColumn column in dataRow.Row.Table.Columns)
                    mColumnIndexes.Add(column.ColumnName, column.Ordinal);
        }


        /// <summary>
        /// The column is found by the enum member's name. The cell is unboxed directly, so its
        /// stored type must be exactly T. A DBNull cell or an absent column gives defaultValue.
        /// </summary>
        private T ExtractValue<T>(DataRowView dataRow, ReportHeadersEnum header, T defaultValue)
        {
            if (mColumnIndexes.TryGetValue(header.ToString(), out int index))
            {
                object obj = dataRow.Row.ItemArray[index];

                // If db cell is null or empty, return default value
                if (!Convert.IsDBNull(obj))
                    return(T)obj;
            }

            return defaultValue;
        }


        /// <summary>
        /// -1 stands for "no id", and the callers test for it.
        /// </summary>
        private int ExtractValue(DataRowView dataRow, ReportHeadersEnum header)
        {
            return ExtractValue(dataRow, header, -1);
        }


        /// <summary>
        /// A tool id wins over a component type id. With neither, or when the instance was built
        /// from a list, null is returned. Example: a row with OUTER_HSL_OBJECT_ID 12 and
        /// LOCATION_ID 3 gives a Tool link to 12 at location 3.
        /// </summary>
        public HotLinkOption GetPrimaryNavigationOption()
        {
            if (mDataRow != null)
            {
                int id = ExtractValue(mDataRow, ReportHeadersEnum.OUTER_HSL_OBJECT_ID);
                int locId = ExtractValue(mDataRow, ReportHeadersEnum.LOCATION_ID);

                if (id != -1)
                    return new HotLinkOption(
                        HotLinkMenuGroupTypes.Specific,
                        HotLinkObjectTypes.Tool, 
                        id,
                        locId);

                int componentTypeId = ExtractValue(mDataRow, ReportHeadersEnum.COMPONENT_TYPE_ID);
                if (componentTypeId != -1)
                    return new HotLinkOption(
                        HotLinkMenuGroupTypes.Specific,
                        HotLinkObjectTypes.ComponentType,
                        componentTypeId);
            }

            return null;
        }


        /// <summary>
        /// Options from all rows go into one list in row order, with no de-duplication across rows.
        /// The parameter is not read: single-selection links depend only on the row count.
        /// </summary>
        public List<HotLinkOption> GetHotLinkOptions(bool isSingleSelection)
        {
            var links = new List<HotLinkOption>();

            // Skips null ids and always links the master tool at the event log's root location.
            void AddLink(int? masterToolId)
            {
                if (masterToolId.HasValue)
                    links.Add(new HotLinkOption(
                        HotLinkMenuGroupTypes.Specific,
                        HotLinkObjectTypes.MasterTool,
                        masterToolId.Value,
                        ToolControlSystem.EventLog.EventLog.ROOT_LOCATION_ID));
            }

            // Links that need a single target are added only when exactly one row is selected.
            var supportsActionsThatRequireASingleSelection = mDataRows.Count == 1;
            foreach (var dataRow in mDataRows)
            {
                // Event
                EventLogIds logEventIds = null;
                // A DBNull or absent EVENT_ID leaves logEventIds null, and every event-based part
                // below then adds nothing.
                var eventId = ExtractValue<string>(dataRow, ReportHeadersEnum.EVENT_ID, null);

                if (eventId != null)
                    logEventIds = new EventLogIds(eventId, null, DateTime.UtcNow);

                // Tool
                var locationId = ExtractValue(dataRow, ReportHeadersEnum.LOCATION_ID);
                var toolId = ExtractValue(dataRow, ReportHeadersEnum.OUTER_HSL_OBJECT_ID);

                // The tab links are added for every selected row that has a tool id; only the
                // Specific link needs a single selection.
                if (toolId != -1)
                {
                    if (supportsActionsThatRequireASingleSelection)
                    {
                        links.Add(new HotLinkOption(
                            HotLinkMenuGroupTypes.Specific,
                            HotLinkObjectTypes.Tool,
                            toolId,
                            locationId));
                    }

                    var masterToolId = ExtractValue(dataRow, ReportHeadersEnum.MASTER_TOOL_ID);
                    // A master tool id of -1, meaning the column is absent or null, is the only
                    // case that adds the balm tree tab link.
                    if (masterToolId == -1)
                        links.Add(new HotLinkOption(
                            HotLinkMenuGroupTypes.ShowInBalmTreeTab,
                            HotLinkObjectTypes.Tool,
                            toolId,
                            locationId));

                    links.Add(new HotLinkOption( 
                        HotLinkMenuGroupTypes.ShowNewDoorCountTab,
                        HotLinkObjectTypes.Tool,
                        toolId,
                        locationId));
                    links.Add(new HotLinkOption( 
                        HotLinkMenuGroupTypes.ShowStatusLifeTab,
                        HotLinkObjectTypes.Tool,
                        toolId,
                        locationId));
                    links.Add(new HotLinkOption( 
                        HotLinkMenuGroupTypes.ShowInHalmCompTab,
                        HotLinkObjectTypes.Tool,
                        toolId,
                        locationId));
                    links.Add(new HotLinkOption( 
                        HotLinkMenuGroupTypes.ShowActiveAssembly,
                        HotLinkObjectTypes.Tool,
                        toolId,
                        locationId));
                }

                // Master Tool
                if (supportsActionsThatRequireASingleSelection && logEventIds != null)
                {
                    // Only an assembly-change event links its old and new master tools.
                    if (logEventIds.Items[EventLogIds.EventLogIdColumns.EVENT_LOG_ITEM_ID] == (int)EventLogItemIdCode.ASSEMBLY_CHANGED)
                    {
                        AddLink(logEventIds.Items[EventLogIds.EventLogIdColumns.OLD_MASTER_TOOL_ID]);
                        AddLink(logEventIds.Items[EventLogIds.EventLogIdColumns.NEW_MASTER_TOOL_ID]);
                    }
                }

                // Component Type
                var componentIds = new List<int>{ ExtractValue(dataRow, ReportHeadersEnum.COMPONENT_TYPE_ID) };
                // A component replacement event adds its old and new types to the row's own type.
                // Null ids become -1 and are filtered out next.
                if (logEventIds != null && logEventIds.Items[EventLogIds.EventLogIdColumns.EVENT_LOG_ITEM_ID] == (int)EventLogItemIdCode.COMPONENT_INVENTORY_REPLACEMENT)
                {
                    componentIds.Add(logEventIds.Items[EventLogIds.EventLogIdColumns.OLD_COMPONENT_TYPE_ID] ?? -1);
                    componentIds.Add(logEventIds.Items[EventLogIds.EventLogIdColumns.NEW_COMPONENT_TYPE_ID] ?? -1);
                }
                // Example: row type 7, old type 7 and new type 9 give links for 7 and 9, once
                // each. A row with no type and no replacement event gives none.
                foreach (var componentId in componentIds.Where(id => id != -1).Distinct())
                {
                    if (supportsActionsThatRequireASingleSelection)
                    {
                        links.Add(new HotLinkOption(
                            HotLinkMenuGroupTypes.Specific,
                            HotLinkObjectTypes.ComponentType,
                            componentId
                        ));
                    }
                    
                    links.Add(new HotLinkOption( 
                        HotLinkMenuGroupTypes.ShowNewDoorCountTab,
                        HotLinkObjectTypes.ComponentType,
                        componentId));
                    links.Add(new HotLinkOption( 
                        HotLinkMenuGroupTypes.ShowStatusLifeTab,
                        HotLinkObjectTypes.ComponentType,
                        componentId));
                }

                // Component
                if (supportsActionsThatRequireASingleSelection)
                {
                    // Merges the row's location with the event's location and new location.
                    // Duplicates and non-positive ids, including the -1 placeholders, are dropped,
                    // and each remaining id serves as both the object id and the location id.
                    links.AddRange(
                        new List<int>{
                            locationId,
                            logEventIds?.Items[EventLogIds.EventLogIdColumns.LOCATION_ID] ?? -1,
                            logEventIds?.Items[EventLogIds.EventLogIdColumns.NEW_LOCATION_ID] ?? -1,
                        }
                        .Distinct()
                        .Where(id => id > 0)
                        .Select(id => new HotLinkOption(
                                    HotLinkMenuGroupTypes.Specific,
                                    HotLinkObjectTypes.InventoryLocation,
                                    id,
                                    id)));
                }

                // Inventory Value
                if (supportsActionsThatRequireASingleSelection)
                {
                    // Null extra ids fail the lifted id > 0 test, so only positive values reach
                    // id.Value.
                    links.AddRange(
                        new List<int?>{
                            logEventIds?.Items[EventLogIds.EventLogIdColumns.EXTRA_ID1],
                            logEventIds?.Items[EventLogIds.EventLogIdColumns.EXTRA_ID2]
                        }
                        .Distinct()
                        .Where(id => id > 0)
                        .Select(id => new HotLinkOption(
                                    HotLinkMenuGroupTypes.Specific,
                                    HotLinkObjectTypes.StatusInstance,
                                    id.Value)));
                }

                // Inventory Value
                if (supportsActionsThatRequireASingleSelection && logEventIds != null)
                {
                    // The inventory value id becomes a StatusInfo link whenever the event carries
                    // one.
                    var invValId = logEventIds.Items[EventLogIds.EventLogIdColumns.INVENTORY_VALUE_ID];
                    if (invValId != null)
                        links.Add(new HotLinkOption(
                            HotLinkMenuGroupTypes.Specific,
                            HotLinkObjectTypes.StatusInfo,
                            (int)invValId));
                }

                // User Preference Config
                var dataQueryProfileId = ExtractValue(dataRow, ReportHeadersEnum.DATA_QUERY_PROFILE_ID);
                // Added whenever the row has a data query profile id, even if toolId is -1. toolId
                // is passed twice.
                if (dataQueryProfileId != -1)
                {
                    links.Add(new HotLinkOption(
                        HotLinkMenuGroupTypes.ViewReportConfigs,
                        HotLinkObjectTypes.Tool,
                        toolId,
                        locationId,
                        dataQueryProfileId,
                        toolId));
                }
            }

            return links;
        }
    }
}
