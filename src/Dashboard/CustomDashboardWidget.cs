/*
 * Holds a dashboard widget's type and grid rectangle, and validates a whole layout against its
 * console's grid width. Validate collects every problem as a ConditionInfo and never stops at the
 * first, so an empty list means the layout is valid. Grid height is unbounded; only the column
 * span is limited.
 */
using System;
using System.Collections.Generic;
using ToolControlSystem;
using ToolControlSystem.Enums;

namespace ToolControlGUI.Dashboard
{
    /// <summary>
    /// A widget of a console's dashboard and the cells it covers on the dashboard's grid.
    /// </summary>
    public class CustomDashboardWidget
    {
        /// <summary>
        /// The constructor stores the values unchecked; only Validate judges whether they fit.
        /// </summary>
        public CustomDashboardWidget(DashboardWidgetTypes widgetType, int column, int row, int width, int height)
        {
            WidgetType = widgetType;
            Column = column;
            Row = row;
            Width = width;
            Height = height;
        }

        public DashboardWidgetTypes WidgetType { get; }
        public int Column { get; }
        public int Row { get; }
        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// Every widget must lie on the grid of its console, 16 columns wide on AdminGui and
        /// ToolCribGui and 8 on Portal, and no two widgets may overlap.
        /// </summary>
        public static List<ConditionInfo> Validate(List<CustomDashboardWidget> widgets, CustomizationTypes customizationType)
        {
            int gridWidth;
            switch (customizationType)
            {
                case CustomizationTypes.AdminGuiDashboard:
                case CustomizationTypes.ToolCribGuiDashboard:
                    gridWidth = 16;
                    break;
                case CustomizationTypes.PortalGuiDashboard:
                    gridWidth = 8;
                    break;
                default:
                    // Any customization type that is not a dashboard has no known grid width and
                    // throws.
                    throw new NotImplementedException(customizationType.ToString());
            }

            var errors = new List<ConditionInfo>();
            for (int i = 0; i < widgets.Count; i++)
            {
                var w = widgets[i];
                // For example, on a 16-column grid a widget at column 12 with width 5 ends at 17 >
                // 16 and is out of bounds; a widget that fails here is still checked for overlap.
                if (w.Column < 0 || w.Row < 0 || w.Width <= 0 || w.Height <= 0 || w.Column + w.Width > gridWidth)
                    errors.Add(new ConditionInfo(ConditionCodes.DashboardWidgetOutOfBounds, ConditionLocations.Cla_CustomDashboardWidget_Validate,
                        $"{w.WidgetType} at column {w.Column}, row {w.Row}, {w.Width} x {w.Height} does not fit a grid {gridWidth} wide"));

                // Each widget is compared only with earlier widgets, so each overlapping pair is
                // reported once, under the later widget.
                for (int j = 0; j < i; j++)
                {
                    var o = widgets[j];
                    // The spans are half-open: a widget at column 0 with width 4 and one at column
                    // 4 only touch, since 4 < 4 is false, and do not overlap.
                    if (w.Column < o.Column + o.Width && o.Column < w.Column + w.Width && w.Row < o.Row + o.Height && o.Row < w.Row + w.Height)
                        errors.Add(new ConditionInfo(ConditionCodes.DashboardWidgetsOverlap, ConditionLocations.Cla_CustomDashboardWidget_Validate,
                            $"{w.WidgetType} overlaps {o.WidgetType}"));
                }
            }
            return errors;
        }
    }
}
