/*
 * Tests CustomizationManager against the test database, reading customizations either directly or
 * through StreamServiceStandIn, which answers from that same database as JSON. After a refresh,
 * employee 7 has one AdminGui widget (Reports) and one Portal widget (Tools). Seven widgets is the
 * count these tests expect where no stored dashboard takes effect, as before the first refresh.
 */
using System.Linq;
using System.Threading;
using Common.EventAggregator.Events;
using GuiShared;
using GuiShared.Events;
using ServiceStandIn;
using ToolControlGUI.Shared;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;
using Xunit;

namespace ToolControlGUI.Tests
{
    public class CustomizationManagerTests
    {
        /// <summary>
        /// Every test runs on an AdminGui console, so Portal and ToolCribGui results are for
        /// consoles other than the current one.
        /// </summary>
        private static DisplayManagerInfo Info(int employeeId)
            => new DisplayManagerInfo(GuiTypes.AdminGui, TestDatabase.ConnectionString)
            {
                CurrentEmployee = new WcfEmployee { Id = employeeId },
                StreamInterface = new StreamServiceStandIn(),
            };

        /// <summary>
        /// Runs once per refresh path, and both paths must give the same widgets, so
        /// StreamServiceStandIn's JSON has to carry what the direct read gets.
        /// </summary>
        [Theory]
        [InlineData(CustomizationManager.RefreshOptions.Database)]
        [InlineData(CustomizationManager.RefreshOptions.Service)]
        public void StoredCustomizationsAreShown(CustomizationManager.RefreshOptions option)
        {
            using (var manager = new CustomizationManager(Info(7), option))
            {
                manager.Refresh();
                Assert.Equal(DashboardWidgetTypes.Reports, manager.GetEffectiveDisplayDashboardWidgets(GuiTypes.AdminGui).Single().WidgetType);
                Assert.Equal(DashboardWidgetTypes.Tools, manager.GetEffectiveDisplayDashboardWidgets(GuiTypes.Portal).Single().WidgetType);
                Assert.Equal(7, manager.GetEffectiveDisplayDashboardWidgets(GuiTypes.ToolCribGui).Count);
            }
        }

        [Theory]
        [InlineData(8)]
        [InlineData(9)]
        public void InvalidOrMalformedCustomizationsGiveTheDefaults(int employeeId)
        {
            // Expects seven AdminGui widgets, the count seen when no stored dashboard applies, for
            // both employees 8 and 9.
            using (var manager = new CustomizationManager(Info(employeeId), CustomizationManager.RefreshOptions.Database))
                Assert.Equal(7, manager.GetEffectiveDisplayDashboardWidgets(GuiTypes.AdminGui).Count);
        }

        [Fact]
        public void AMissingPortalCustomizationGivesThePortalDefaultsOnAnotherConsole()
        {
            // Uses the constructor's default refresh option and compares widget types, in order,
            // against the Portal defaults.
            using (var manager = new CustomizationManager(Info(7)))
                Assert.Equal(CustomizationManager.DefaultDashboardWidgets(GuiTypes.Portal).Select(w => w.WidgetType),
                    manager.GetDashboardCustomizationTarget(GuiTypes.Portal, false).Select(w => w.WidgetType));
        }

        [Fact]
        public void AnUpdateEventRefreshesAndPublishesRefreshed()
        {
            var info = Info(7);
            using (var manager = new CustomizationManager(info, CustomizationManager.RefreshOptions.Service))
            {
                Assert.Equal(7, manager.GetEffectiveDisplayDashboardWidgets(GuiTypes.AdminGui).Count);
                var refreshed = new ManualResetEventSlim();
                // Subscribes before publishing so the signal cannot be missed. PublisherThread
                // runs the handler on whichever thread publishes, and keeping the reference alive
                // stops the lambda from being collected.
                info.EventManager.GetEvent<CustomizationsRefreshedEvent>().Subscribe(x => refreshed.Set(), ThreadOption.PublisherThread, true);

                info.EventManager.GetEvent<CustomizationUpdateEvent>().Publish(1);

                // Waits at most 20 seconds; a false return fails the test.
                Assert.True(refreshed.Wait(20000));
                Assert.Single(manager.GetEffectiveDisplayDashboardWidgets(GuiTypes.AdminGui));
            }
        }
    }
}
