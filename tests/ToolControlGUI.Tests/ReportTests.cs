/*
 * Runs the report download view model, the save-report overlay and the row hot-link provider
 * against the test database. Download tests start a download with Launch; Run then waits for its
 * single callback and for its overlay to leave the overlay manager. TestService can hold a service
 * pull back or make it throw, so that cancelling and an unreachable service can be timed. Served
 * rows come through StreamServiceStandIn from the same database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using GuiShared;
using ServiceStandIn;
using ToolControlGUI.Reports;
using ToolControlReports;
using ToolControlReports.EventHistoryReport;
using ToolControlSystem.DisplayClasses;
using ToolControlSystem.Enums;
using ToolControlSystem.Interfaces;
using ToolControlSystem.Wcf;
using Xunit;

namespace ToolControlGUI.Tests
{
    public class ReportDataDownloadTests
    {
        /// <summary>
        /// Records what the download's callback gets: every row list, the last failure flag, and a
        /// signal set on each call.
        /// </summary>
        private class Download
        {
            /// <summary>
            /// Kept as a list rather than one value, so Single() fails the test if the callback
            /// runs twice.
            /// </summary>
            public List<List<string[]>> Calls = new List<List<string[]>>();
            public bool ConnectionFailure;
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
        }

        /// <summary>
        /// A service whose report pull waits for the test, or fails as an unreachable service does.
        /// </summary>
        private class TestService : IStreamInterface
        {
            /// <summary>
            /// Starts set, so pulls run at once; a test resets it to hold the pull inside Wait
            /// until it sets it again.
            /// </summary>
            public readonly ManualResetEventSlim Release = new ManualResetEventSlim(true);
            public bool Unreachable;

            public Stream PullSectionReportData(WcfReportRequestData request, string token)
            {
                Release.Wait();
                // Throws the exception a WCF client gets when nothing listens at the address,
                // before any stream exists.
                if (Unreachable)
                    throw new EndpointNotFoundException("no service at the address");
                // Otherwise answers as StreamServiceStandIn does, from the configured database.
                return new StreamServiceStandIn().PullSectionReportData(request, token);
            }

            public Stream PullCustomizations(int? employeeId, int? locationId, string token) => throw new NotSupportedException();
        }

        /// <summary>
        /// With service left null the console has no stream interface, and the tests below expect a
        /// connection failure for any report that needs one. The callback stores rows and the
        /// failure flag before setting Done, so a waiter sees both.
        /// </summary>
        private static (ReportDataDownloadVM, Download) Launch(GuiTypes gui, ReportTypes type, int locationId, IStreamInterface service = null)
        {
            var info = new DisplayManagerInfo(gui, TestDatabase.ConnectionString) { StreamInterface = service };
            var download = new Download();
            var vm = new ReportDataDownloadVM(
                new WcfReportRequestData { ReportId = 1, ReportType = type, CurrentLocationId = locationId },
                info,
                (rows, failure) => { download.Calls.Add(rows); download.ConnectionFailure = failure; download.Done.Set(); },
                new EventReport());
            vm.LaunchIfNotAlready();
            return (vm, download);
        }

        private static Download Run(GuiTypes gui, ReportTypes type, int locationId, IStreamInterface service = null)
        {
            var (vm, download) = Launch(gui, type, locationId, service);
            Assert.True(download.Done.Wait(TimeSpan.FromSeconds(20)));
            // Run also waits for the download overlay to leave the overlay manager; the NotSame
            // check fails the test if it is still current.
            TestDatabase.WaitUntil(() => vm.Info.OverlayManager.Current != vm);
            Assert.NotSame(vm, vm.Info.OverlayManager.Current);
            return download;
        }

        [Fact]
        public void DeviceReportsComeFromTheDeviceDatabaseWithNoService()
        {
            // PartCatalog is always local; location 3 lies below the device's location 2.
            var partCatalog = Run(GuiTypes.LocalClient, ReportTypes.PartCatalog, 4);
            // Index 6 holds the description text; location 4 is answered here without a service,
            // unlike ToolHistory at location 4 below.
            Assert.Equal("saw replaced", partCatalog.Calls.Single().Single()[6]);

            var toolHistory = Run(GuiTypes.LocalClient, ReportTypes.ToolHistory, 3);
            // Cells come back as strings in column order, with null for each empty cell.
            Assert.Equal(new[] { "EVENT_LOG_ITEM_ID=1;OLD_MASTER_TOOL_ID=40;NEW_MASTER_TOOL_ID=41", "3", "10", null, "30", null, "drill assembled" }, toolHistory.Calls.Single().Single());
            Assert.False(toolHistory.ConnectionFailure);
        }

        [Fact]
        public void OutOfScopeReportsComeThroughTheService()
        {
            var served = Run(GuiTypes.LocalClient, ReportTypes.ToolHistory, 4, new StreamServiceStandIn());
            // Through StreamServiceStandIn, location 4's ToolHistory row arrives with 20 in cell
            // 2.
            Assert.Equal("20", served.Calls.Single().Single()[2]);

            // The same request with no service: the callback gets null rows and the failure flag,
            // exactly once.
            var noService = Run(GuiTypes.LocalClient, ReportTypes.ToolHistory, 4);
            Assert.Null(noService.Calls.Single());
            Assert.True(noService.ConnectionFailure);
        }

        [Fact]
        public void FwcRequestsGoToTheServiceEvenInScope()
        {
            // Location 3 is answered locally for LocalClient above, yet an FWC console with no
            // service gets null and a failure.
            var download = Run(GuiTypes.FWC, ReportTypes.ToolHistory, 3);
            Assert.Null(download.Calls.Single());
            Assert.True(download.ConnectionFailure);
        }

        [Fact]
        public void CancelGivesNullOnceAndClosesTheOverlay()
        {
            var service = new TestService();
            // Holds the pull so the download is still running when Cancel is executed.
            service.Release.Reset();
            var (vm, download) = Launch(GuiTypes.AdminGui, ReportTypes.ToolHistory, 4, service);
            Assert.Same(vm, vm.Info.OverlayManager.Current);

            vm.CancelCommand.Execute(null);
            service.Release.Set();
            // Gives the released pull time to finish, so a late second callback would show up in
            // Calls.
            Thread.Sleep(300);

            Assert.Null(download.Calls.Single());
            Assert.False(download.ConnectionFailure);
            Assert.Null(vm.Info.OverlayManager.Current);
        }

        [Fact]
        public void UnreachableServiceGivesNullAndFailureAndShowsTheError()
        {
            var service = new TestService { Unreachable = true };
            var (vm, download) = Launch(GuiTypes.AdminGui, ReportTypes.ToolHistory, 4, service);
            // The error overlay replaces the download overlay; its message carries the
            // ServicePingFailed code name.
            TestDatabase.WaitUntil(() => vm.Info.OverlayManager.Current is MessageOverlayVM);
            Assert.Null(download.Calls.Single());
            Assert.True(download.ConnectionFailure);
            Assert.Contains(nameof(ConditionCodes.ServicePingFailed), ((MessageOverlayVM)vm.Info.OverlayManager.Current).Message);
        }

        [Fact]
        public void ServiceRequestWithoutColumnsFails()
        {
            // No connection string, no report and no ReportXmlString: StreamServiceStandIn passes
            // a null report to ReportFactory, which throws ReportColumnOrderIsNull.
            var info = new DisplayManagerInfo(GuiTypes.AdminGui, null) { StreamInterface = new StreamServiceStandIn() };
            var download = new Download();
            new ReportDataDownloadVM(new WcfReportRequestData { ReportType = ReportTypes.MasterToolReport }, info,
                (rows, failure) => { download.Calls.Add(rows); download.Done.Set(); }).Launch();

            Assert.True(download.Done.Wait(TimeSpan.FromSeconds(20)));
            Assert.Null(download.Calls.Single());
            TestDatabase.WaitUntil(() => info.OverlayManager.Current is MessageOverlayVM);
            Assert.Contains(nameof(ConditionCodes.ReportColumnOrderIsNull), ((MessageOverlayVM)info.OverlayManager.Current).Message);
        }
    }

    public class SaveReportOverlayTests
    {
        [Fact]
        public void SavesNameAndDescriptionKeepsOpenWhenEmptyAndDeclinesWithNull()
        {
            var info = new DisplayManagerInfo(GuiTypes.AdminGui, null);
            var answers = new List<SaveReportData>();
            var vm = new SaveReportOverlayVM(info, answers.Add) { ReportName = "Weekly" };
            vm.Launch();

            // With a name but no description, Answer(true) records nothing and keeps the overlay
            // open.
            vm.AnswerCommand.Execute(true);
            Assert.Empty(answers);
            Assert.Same(vm, info.OverlayManager.Current);

            vm.ReportDescription = "Tools used this week";
            vm.AnswerCommand.Execute(true);
            Assert.Equal("Tools used this week", answers.Single().ReportDescription);
            Assert.Equal("Weekly", answers.Single().ReportName);
            Assert.Null(info.OverlayManager.Current);

            var declined = new SaveReportOverlayVM(info, answers.Add) { ReportName = "x", ReportDescription = "y" };
            declined.Launch();
            // Answer(false) passes null to the callback and closes the overlay, whatever was
            // typed.
            declined.AnswerCommand.Execute(false);
            Assert.Null(answers.Last());
            Assert.Null(info.OverlayManager.Current);
        }
    }

    public class ReportRowDataHotLinkListProviderTests
    {
        private static List<DataRowView> Rows(params object[][] rows)
        {
            // EVENT_ID is text and the four id columns are ints; each row's values fill them in
            // this order, with DBNull for an empty cell.
            var table = new DataTable();
            table.Columns.Add(nameof(ReportHeadersEnum.EVENT_ID), typeof(string));
            foreach (var c in new[] { ReportHeadersEnum.LOCATION_ID, ReportHeadersEnum.OUTER_HSL_OBJECT_ID, ReportHeadersEnum.MASTER_TOOL_ID, ReportHeadersEnum.COMPONENT_TYPE_ID })
                table.Columns.Add(c.ToString(), typeof(int));
            foreach (var row in rows)
                table.Rows.Add(row);
            return table.DefaultView.Cast<DataRowView>().ToList();
        }

        private static string[] Describe(IEnumerable<HotLinkOption> options)
            => options.Select(o => $"{o.Group} {o.ObjectType} {o.Id} {o.LocationId}").ToArray();

        [Fact]
        public void OptionsForSeveralRowsAndForOneRow()
        {
            var rows = Rows(
                new object[] { "EVENT_LOG_ITEM_ID=1;OLD_MASTER_TOOL_ID=40;NEW_MASTER_TOOL_ID=41", 3, 10, DBNull.Value, 30 },
                new object[] { DBNull.Value, 4, 20, 50, DBNull.Value });

            // With several rows there are only tab groups, no Specific entries, and nothing from
            // event ids or master tool 50. Tool 20 at location 4 has no ShowInBalmTreeTab entry.
            Assert.Equal(new[]
            {
                "ShowInBalmTreeTab Tool 10 3", "ShowNewDoorCountTab Tool 10 3", "ShowStatusLifeTab Tool 10 3", "ShowInHalmCompTab Tool 10 3", "ShowActiveAssembly Tool 10 3",
                "ShowNewDoorCountTab ComponentType 30 -1", "ShowStatusLifeTab ComponentType 30 -1",
                "ShowNewDoorCountTab Tool 20 4", "ShowStatusLifeTab Tool 20 4", "ShowInHalmCompTab Tool 20 4", "ShowActiveAssembly Tool 20 4",
            }, Describe(new ReportRowDataHotLinkListProvider(rows).GetHotLinkOptions(false)));

            // One row adds Specific entries: master tools 40 and 41 from its EVENT_ID at location
            // 1 (the value of EventLog.ROOT_LOCATION_ID), and the row's location 3 as an inventory
            // location.
            Assert.Equal(new[]
            {
                "Specific Tool 10 3", "ShowInBalmTreeTab Tool 10 3", "ShowNewDoorCountTab Tool 10 3", "ShowStatusLifeTab Tool 10 3", "ShowInHalmCompTab Tool 10 3", "ShowActiveAssembly Tool 10 3",
                "Specific MasterTool 40 1", "Specific MasterTool 41 1",
                "Specific ComponentType 30 -1", "ShowNewDoorCountTab ComponentType 30 -1", "ShowStatusLifeTab ComponentType 30 -1",
                "Specific InventoryLocation 3 3",
            }, Describe(new ReportRowDataHotLinkListProvider(rows.Take(1).ToList()).GetHotLinkOptions(true)));
        }

        [Fact]
        public void ReplacementEventAddsItsComponentTypesOnce()
        {
            var rows = Rows(new object[] { "EVENT_LOG_ITEM_ID=2;OLD_COMPONENT_TYPE_ID=30;NEW_COMPONENT_TYPE_ID=32;NEW_LOCATION_ID=5", DBNull.Value, DBNull.Value, DBNull.Value, 30 });
            // Component type 30 is both in the cell and in OLD_COMPONENT_TYPE_ID but is listed
            // once. NEW_LOCATION_ID 5 gives the inventory location, since the row's own location
            // is empty.
            Assert.Equal(new[]
            {
                "Specific ComponentType 30 -1", "ShowNewDoorCountTab ComponentType 30 -1", "ShowStatusLifeTab ComponentType 30 -1",
                "Specific ComponentType 32 -1", "ShowNewDoorCountTab ComponentType 32 -1", "ShowStatusLifeTab ComponentType 32 -1",
                "Specific InventoryLocation 5 5",
            }, Describe(new ReportRowDataHotLinkListProvider(rows).GetHotLinkOptions(true)));
        }

        [Fact]
        public void PrimaryNavigationPrefersTheToolThenTheComponentType()
        {
            var rows = Rows(new object[] { DBNull.Value, 3, 10, DBNull.Value, 30 }, new object[] { DBNull.Value, 3, DBNull.Value, DBNull.Value, 30 }, new object[] { DBNull.Value, 3, DBNull.Value, DBNull.Value, DBNull.Value });
            // A row with a tool gives the tool; a row with only a component type gives that.
            Assert.Equal(new[] { "Specific Tool 10 3", "Specific ComponentType 30 -1" },
                Describe(rows.Take(2).Select(r => new ReportRowDataHotLinkListProvider(r).GetPrimaryNavigationOption())));
            // A row with neither gives null.
            Assert.Null(new ReportRowDataHotLinkListProvider(rows[2]).GetPrimaryNavigationOption());
        }
    }
}
