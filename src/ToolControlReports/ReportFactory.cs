// Stand-in for the product's report engine, which would outgrow all its callers: one query over the
// event history serves every report type, with the report's columns in its order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ToolControl.Database;
using ToolControl.Database.Update;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports
{
    public static class ReportFactory
    {
        /// <summary>
        /// The rows of the event history at the request's location and the locations below it, read
        /// from the database this process is configured with. With no report, the columns come from
        /// request.ReportXmlString.
        /// </summary>
        public static List<string[]> GetReportData(WcfReportRequestData request, AbstractReport report)
        {
            if (report == null && request.ReportXmlString == null)
                throw new ToolControlException(new ConditionInfo(ConditionCodes.ReportColumnOrderIsNull, ConditionLocations.Cla_ReportFactory_GetReportData, nameof(report)));

            var columns = report?.ReportNodes ?? AbstractReport.DataContractDeserializeReportNodes(request.ReportXmlString);
            // The column names are the enum's own names, so no user text reaches the SQL.
            var sql = LocationTreeDb.SUBTREE_SQL +
                $" SELECT {string.Join(", ", columns.Select(c => c.ToString().ToLowerInvariant()))} FROM event_history" +
                " WHERE location_id IN (SELECT id FROM subtree) ORDER BY id";

            using (var conn = DalFactory.GetDbConnection(DalFactory.ConfiguredConnectionString))
            {
                conn.Open();
                return conn.ReadAll(
                    reader => Enumerable.Range(0, columns.Count)
                        .Select(i => reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture))
                        .ToArray(),
                    sql,
                    request.CurrentLocationId);
            }
        }
    }
}
