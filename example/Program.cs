/*
 * Runs one console flow from the command line: it downloads a report, lists its rows and hot
 * links, filters the rows, tries a save and prints the AdminGui dashboard widgets. Arguments are
 * read from args, and a single DisplayManagerInfo is shared by the download, the save prompt and
 * the customization manager. The download must finish before anything else runs, because every
 * later step reads its rows. The exit code is 2 for a wrong argument count, 1 when the download
 * yields no rows, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using GuiShared;
using ServiceStandIn;
using ToolControl.Database;
using ToolControlGUI.Reports;
using ToolControlGUI.Shared;
using ToolControlReports;
using ToolControlReports.EventHistoryReport;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace Example
{
    /// <summary>
    /// The event history report with every column.
    /// </summary>
    internal class EventHistoryColumnsReport : AbstractReport
    {
        /// <summary>
        /// Enum.GetValues returns every ReportHeadersEnum value sorted by numeric value, so this
        /// list gives both the column set and the column order that row cells are matched to by
        /// index below.
        /// </summary>
        public override List<ReportHeadersEnum> ReportNodes { get; } = Enum.GetValues(typeof(ReportHeadersEnum)).Cast<ReportHeadersEnum>().ToList();
    }

    /// <summary>
    /// An AdminGui console's part: it downloads a report, shows its hot links, filters its rows, saves
    /// it, and shows the console's dashboard.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exactly five arguments are accepted; any other count prints the usage and exits with
            // 2 before a connection or report is set up.
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: Example.exe REPORT_TYPE LOCATION_ID FILTER REPORT_NAME REPORT_DESCRIPTION");
                return 2;
            }

            // CurrentEmployee is set explicitly because DisplayManagerInfo otherwise starts with
            // EmployeeDefaults.EmployeeLocked.
            var info = new DisplayManagerInfo(GuiTypes.AdminGui, DalFactory.ConfiguredConnectionString)
            {
                CurrentEmployee = new WcfEmployee { Id = 1 },
                StreamInterface = new StreamServiceStandIn(),
                StreamToken = "example",
                ServiceInfo = new WcfServiceInfo { ServiceName = "the service stand-in" },
            };

            // Download
            var report = new EventHistoryColumnsReport();
            // Enum.Parse throws on a report type name that ReportTypes lacks, and int.Parse throws
            // on a non-numeric location, both before any download starts.
            var request = new WcfReportRequestData
            {
                ReportId = 1,
                ReportType = (ReportTypes)Enum.Parse(typeof(ReportTypes), args[0]),
                CurrentLocationId = int.Parse(args[1]),
            };
            List<string[]> rows = null;
            var connectionFailure = false;
            // Main blocks on this event until the download callback has stored the rows and the
            // failure flag, so both are read only after the callback set them.
            var done = new ManualResetEventSlim();
            new ReportDataDownloadVM(request, info, (data, failure) => { rows = data; connectionFailure = failure; done.Set(); }, report).LaunchIfNotAlready();
            done.Wait();
            // Null rows mean the download failed; the flag separates a missing service connection
            // from other errors.
            if (rows == null)
            {
                // ErrorHandlerFactory reports an error by launching a MessageOverlayVM, so this
                // waits up to 5000 ms for one to become current; after a timeout the cast gives
                // null and an empty line is printed.
                SpinWait.SpinUntil(() => info.OverlayManager.Current is MessageOverlayVM, 5000);
                Console.WriteLine(connectionFailure ? "No service connection" : (info.OverlayManager.Current as MessageOverlayVM)?.Message);
                return 1;
            }

            Console.WriteLine($"{rows.Count} rows of {request.ReportType} at location {request.CurrentLocationId}:");
            rows.ForEach(Print);

            // Hot links of the rows, laid out as the console's grid holds them
            var table = new DataTable();
            // EVENT_ID and DESCRIPTION hold text, and every other column is typed int.
            foreach (var column in report.ReportNodes)
                table.Columns.Add(column.ToString(), column == ReportHeadersEnum.EVENT_ID || column == ReportHeadersEnum.DESCRIPTION ? typeof(string) : typeof(int));
            // Cell i goes to column i; a null cell becomes DBNull, and a cell such as "42" in an
            // int column becomes 42, while a non-numeric cell there makes int.Parse throw.
            foreach (var row in rows)
                table.Rows.Add(row.Select((cell, i) => cell == null ? DBNull.Value : table.Columns[i].DataType == typeof(int) ? (object)int.Parse(cell) : cell).ToArray());
            // The default view has no filter, so every row counts as selected; the provider is
            // told whether exactly one row is selected.
            var selected = table.DefaultView.Cast<DataRowView>().ToList();
            Console.WriteLine("Hot links:");
            foreach (var option in new ReportRowDataHotLinkListProvider(selected).GetHotLinkOptions(selected.Count == 1))
                Console.WriteLine($"  {option.Group} {option.ObjectType} {option.Id} at location {option.LocationId}");

            // Filter
            var filter = new MultiTermFilter(args[2]);
            Console.WriteLine($"Rows matching \"{args[2]}\":");
            // Each row is joined with spaces into one string, so a filter term can match across
            // cells; string.Join turns null cells into empty text.
            rows.Where(row => filter.IsMatch(string.Join(" ", row))).ToList().ForEach(Print);

            // Save
            SaveReportData saved = null;
            // The callback stores the saved data; if it never runs, saved stays null.
            var save = new SaveReportOverlayVM(info, data => saved = data) { ReportName = args[3], ReportDescription = args[4] };
            save.Launch();
            // Executing the answer command with true accepts the prompt using the name and
            // description set above.
            save.AnswerCommand.Execute(true);
            Console.WriteLine(saved != null
                ? $"Saved report \"{saved.ReportName}\": {saved.ReportDescription}"
                : "Not saved: a report needs a name and a description, so the save prompt stays open");

            // Dashboard
            using (var customizations = new CustomizationManager(info, CustomizationManager.RefreshOptions.Database))
            {
                Console.WriteLine("Dashboard widgets of AdminGui:");
                // Widgets come from customizations loaded from the database, and the manager is
                // disposed once they are printed.
                foreach (var widget in customizations.GetEffectiveDisplayDashboardWidgets(GuiTypes.AdminGui))
                    Console.WriteLine($"  {widget.WidgetType} at column {widget.Column}, row {widget.Row}, {widget.Width} x {widget.Height}");
            }
            return 0;
        }

        /// <summary>
        /// Null cells print as "-" so the columns stay visible.
        /// </summary>
        private static void Print(string[] row) => Console.WriteLine("  " + string.Join(" | ", row.Select(cell => cell ?? "-")));
    }
}
