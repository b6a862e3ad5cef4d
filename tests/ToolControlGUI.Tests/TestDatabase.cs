/*
 * Test support that rebuilds a PostgreSQL database named toolcontrol_test from the bundled
 * schema.sql and seeds it with fixture rows. All of this happens in the static constructor, so it
 * runs once per process, the first time TestDatabase is touched. Tests must touch TestDatabase
 * before any code reads the connection setting. WaitUntil polls for results that arrive
 * asynchronously, and EventReport is a report that asks for every header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Npgsql;
using ToolControl.Database;
using ToolControlReports;
using ToolControlReports.EventHistoryReport;

namespace ToolControlGUI.Tests
{
    /// <summary>
    /// The database toolcontrol_test on the configured server, made anew from the schema that ships
    /// with the library, and set as this process's configured database.
    /// </summary>
    public static class TestDatabase
    {
        public static readonly string ConnectionString;

        static TestDatabase()
        {
            // Keeps the configured server and credentials and swaps in only the database name.
            ConnectionString = new NpgsqlConnectionStringBuilder(DalFactory.ConfiguredConnectionString) { Database = "toolcontrol_test" }.ConnectionString;
            Environment.SetEnvironmentVariable(DalFactory.CONNECTION_STRING_SETTING, ConnectionString);
            using (var conn = new NpgsqlConnection(ConnectionString))
            using (var command = conn.CreateCommand())
            {
                conn.Open();
                // DROP SCHEMA public CASCADE wipes every earlier table and row, so each process
                // starts from the schema plus exactly these fixtures. Employee 7 has both a
                // default and a non-default admin dashboard, employee 8's widgets overlap (column
                // 0 and column 2, each four wide), and employee 9's data is JSON that cannot be
                // parsed.
                command.CommandText = "DROP SCHEMA public CASCADE; CREATE SCHEMA public;"
                    + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "schema.sql")) + @"
                    INSERT INTO location VALUES (1, NULL), (2, 1), (3, 2), (4, 1);
                    INSERT INTO device_parameters VALUES ('DEV-1');
                    INSERT INTO device VALUES ('DEV-1', 2), ('DEV-2', 4);
                    INSERT INTO event_history (event_id, location_id, outer_hsl_object_id, component_type_id, description) VALUES
                        ('EVENT_LOG_ITEM_ID=1;OLD_MASTER_TOOL_ID=40;NEW_MASTER_TOOL_ID=41', 3, 10, 30, 'drill assembled'),
                        ('EVENT_LOG_ITEM_ID=2;OLD_COMPONENT_TYPE_ID=31;NEW_COMPONENT_TYPE_ID=32', 4, 20, 31, 'saw replaced');
                    INSERT INTO customization (customization_type, employee_id, location_id, is_default, serialized_data) VALUES
                        ('AdminGuiDashboard', 7, NULL, true, '[{""WidgetType"":1,""Column"":0,""Row"":0,""Width"":16,""Height"":4}]'),
                        ('AdminGuiDashboard', 7, NULL, false, '[]'),
                        ('PortalGuiDashboard', NULL, 1, true, '[{""WidgetType"":0,""Column"":0,""Row"":0,""Width"":8,""Height"":8}]'),
                        ('AdminGuiDashboard', 8, NULL, true, '[{""WidgetType"":1,""Column"":0,""Row"":0,""Width"":4,""Height"":4},{""WidgetType"":2,""Column"":2,""Row"":0,""Width"":4,""Height"":4}]'),
                        ('AdminGuiDashboard', 9, NULL, true, '[{""WidgetType"":');";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Checks the condition every 10 ms until it holds or 20 seconds pass. On timeout it
        /// returns without error, so a caller that needs the condition must check it again
        /// afterwards.
        /// </summary>
        public static void WaitUntil(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition() && DateTime.UtcNow < deadline)
                Thread.Sleep(10);
        }
    }

    public class EventReport : AbstractReport
    {
        /// <summary>
        /// Includes every value of ReportHeadersEnum, so this report covers all headers.
        /// </summary>
        public override List<ReportHeadersEnum> ReportNodes { get; } = Enum.GetValues(typeof(ReportHeadersEnum)).Cast<ReportHeadersEnum>().ToList();
    }
}
