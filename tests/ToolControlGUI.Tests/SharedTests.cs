/*
 * Unit tests that pin down how the shared GUI pieces behave: the multi-term text filter, the
 * overlay stack kept by a DisplayManagerInfo, AdvancedCommand error handling and its parameter
 * check, and custom dashboard widget validation with JSON round-tripping. Each overlay test that
 * needs a manager builds its own DisplayManagerInfo, so no overlay state carries over from one
 * test to another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiShared;
using Newtonsoft.Json;
using ToolControlGUI.Dashboard;
using ToolControlGUI.Shared;
using ToolControlGUI.Shared.SelectorButtons;
using ToolControlSystem.Enums;
using Xunit;

namespace ToolControlGUI.Tests
{
    public class MultiTermFilterTests
    {
        [Fact]
        public void AndTermsMustAllMatchAndAnyOrGroupIsEnough()
        {
            // As the assertions show, OR splits the query into groups, and each AND term in a
            // group must appear in the text, ignoring case. "drill only" fails because the first
            // group lacks "bit" and the second lacks "saw".
            var filter = new MultiTermFilter("drill AND bit OR saw");
            Assert.True(filter.IsMatch("Drill with a BIT"));
            Assert.False(filter.IsMatch("drill only"));
            Assert.True(filter.IsMatch("band saw"));
            // A lowercase "and" does not act as the AND operator. If it did, the reordered text on
            // the next line would match, since matching ignores case.
            Assert.True(new MultiTermFilter("drill and bit").IsMatch("drill and bit set"));
            Assert.False(new MultiTermFilter("drill and bit").IsMatch("bit and drill"));
        }

        [Fact]
        public void EmptyFiltersMatchEverything()
        {
            Assert.True(new MultiTermFilter(null).IsMatch("anything"));
            // A query made only of OR separators and blanks counts as empty, just like null, and
            // matches any text.
            Assert.True(new MultiTermFilter(" OR  OR ").IsMatch("anything"));
        }
    }

    public class OverlayTests
    {
        /// <summary>
        /// A test overlay that counts its Activate calls and exposes the protected OnFinished, so a
        /// test can end the overlay when it chooses.
        /// </summary>
        private class CountingOverlay : AbstractOverlayVM
        {
            public int Activations;

            public CountingOverlay(IDisplayManagerInfo info, int priority = 0) : base(info, priority, null) { }

            public override void Activate() => Activations++;

            public void Finish() => OnFinished();
        }

        [Fact]
        public void TheLastLaunchedIsShownAndTheOneBelowIsActivatedAgainWhenItFinishes()
        {
            var info = new DisplayManagerInfo(GuiTypes.AdminGui, null);
            var first = new CountingOverlay(info);
            var second = new CountingOverlay(info);
            // Both overlays have priority 0, so the one launched later goes on top and becomes
            // Current.
            first.Launch();
            second.Launch();
            Assert.Same(second, info.OverlayManager.Current);

            second.Finish();
            Assert.Same(first, info.OverlayManager.Current);
            // Two activations are expected: the first comes from its own launch, and the second
            // comes when second finishes and first is shown again.
            Assert.Equal(2, first.Activations);

            // Once first is hard-cancelled and then finished, no overlay is left, so Current
            // returns to null.
            first.HardCancel(OverlayFinishTypes.Error);
            first.Finish();
            Assert.Null(info.OverlayManager.Current);
        }

        [Fact]
        public void AHigherPriorityStaysShown()
        {
            var info = new DisplayManagerInfo(GuiTypes.AdminGui, null);
            var high = new CountingOverlay(info, 1);
            high.Launch();
            // This overlay is launched later but has a lower priority, so it does not displace the
            // priority-1 overlay.
            new CountingOverlay(info).Launch();
            Assert.Same(high, info.OverlayManager.Current);
        }

        [Fact]
        public void CommandErrorsAreShownForUserAndRethrownForThrow()
        {
            var info = new DisplayManagerInfo(GuiTypes.AdminGui, null);
            // With HandlerType.User, the exception does not escape Execute. It becomes a
            // MessageOverlayVM that carries the exception's message.
            var user = new AdvancedCommand(info.ErrorHandlerFactory, ConditionLocations.Cla_SaveReportOverlayVM_AnswerCommand, HandlerType.User)
            {
                ExecuteDelegate = x => throw new InvalidOperationException("user error"),
            };
            user.Execute(null);
            Assert.Equal("user error", ((MessageOverlayVM)info.OverlayManager.Current).Message);

            ((MessageOverlayVM)info.OverlayManager.Current).CloseCommand.Execute(null);
            Assert.Null(info.OverlayManager.Current);

            // With HandlerType.Throw, the original exception comes out of Execute unchanged and no
            // overlay is launched.
            var thrown = new AdvancedCommand(info.ErrorHandlerFactory, ConditionLocations.Cla_SaveReportOverlayVM_AnswerCommand, HandlerType.Throw)
            {
                ExecuteDelegate = x => throw new InvalidOperationException("thrown"),
            };
            Assert.Equal("thrown", Assert.Throws<InvalidOperationException>(() => thrown.Execute(null)).Message);
            Assert.Null(info.OverlayManager.Current);
        }

        [Fact]
        public void TheUnsavedChangesDialogClosesAndAnswersSaveDontSaveOrClosed()
        {
            var info = new DisplayManagerInfo(GuiTypes.AdminGui, null);
            var answers = new List<bool?>();
            // Each answer gets a fresh dialog. Going by the test name, true, false and null mean
            // save, don't save and closed, and the callback must receive them in this order.
            foreach (var answer in new bool?[] { true, false, null })
            {
                var dialog = new DialogUnsavedChangesVM(info, answers.Add);
                dialog.Launch();
                Assert.Same(dialog, info.OverlayManager.Current);
                dialog.AnswerCommand.Execute(answer);
                Assert.Null(info.OverlayManager.Current);
            }
            Assert.Equal(new bool?[] { true, false, null }, answers);
        }

        [Fact]
        public void ACommandThatRequiresAParameterDoesNotRunWithout()
        {
            var runs = 0;
            // The handler factory (a, l, h) => a() just invokes its first argument. The trailing
            // true makes a parameter required, so CanExecute(null) is false and Execute(null) runs
            // nothing; only Execute(true) counts, giving one run.
            var command = new AdvancedCommand((a, l, h) => a(), ConditionLocations.Cla_SaveReportOverlayVM_AnswerCommand, HandlerType.User, true)
            {
                ExecuteDelegate = x => runs++,
            };
            Assert.False(command.CanExecute(null));
            command.Execute(null);
            command.Execute(true);
            Assert.Equal(1, runs);
        }
    }

    public class CustomDashboardWidgetTests
    {
        [Theory]
        [InlineData(GuiTypes.AdminGui, CustomizationTypes.AdminGuiDashboard)]
        [InlineData(GuiTypes.Portal, CustomizationTypes.PortalGuiDashboard)]
        public void TheDefaultsAreValidAndRoundTripThroughJson(GuiTypes gui, CustomizationTypes type)
        {
            // The defaults are serialized, parsed back and serialized again. They must pass
            // validation for the matching customization type, and the second serialization must
            // equal the first exactly.
            var json = CustomizationManager.SerializeCustomDashboard(CustomizationManager.DefaultDashboardWidgets(gui));
            var widgets = JsonConvert.DeserializeObject<List<CustomDashboardWidget>>(json);
            Assert.Empty(CustomDashboardWidget.Validate(widgets, type));
            Assert.Equal(json, CustomizationManager.SerializeCustomDashboard(widgets));
        }

        [Fact]
        public void WidgetsMustFitTheConsolesGridAndNotOverlap()
        {
            // The same widget is valid on the admin dashboard but out of bounds on the portal one,
            // so the portal grid is the narrower of the two.
            var wide = new List<CustomDashboardWidget> { new CustomDashboardWidget(DashboardWidgetTypes.Tools, 4, 0, 6, 4) };
            Assert.Empty(CustomDashboardWidget.Validate(wide, CustomizationTypes.AdminGuiDashboard));
            Assert.Equal(ConditionCodes.DashboardWidgetOutOfBounds, CustomDashboardWidget.Validate(wide, CustomizationTypes.PortalGuiDashboard).Single().Condition);

            var overlapping = new List<CustomDashboardWidget>
            {
                new CustomDashboardWidget(DashboardWidgetTypes.Tools, 0, 0, 4, 4),
                new CustomDashboardWidget(DashboardWidgetTypes.Reports, 4, 0, 4, 4),
                new CustomDashboardWidget(DashboardWidgetTypes.Requests, 3, 3, 2, 2),
            };
            // The three widgets yield exactly two conditions, both overlaps and neither out of
            // bounds, so all three fit the portal grid and each conflict is reported as its own
            // entry.
            Assert.Equal(new[] { ConditionCodes.DashboardWidgetsOverlap, ConditionCodes.DashboardWidgetsOverlap },
                CustomDashboardWidget.Validate(overlapping, CustomizationTypes.PortalGuiDashboard).Select(e => e.Condition).ToArray());
        }
    }
}
