using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace ToolControlGUI.Tools
{
    /// <summary>
    /// I want to update what's shown, then call the "builder", which will decide what to show
    /// Note some of these fields are used in the toolcrib or maintenance filter button panel
    /// and some are only used as callbacks from tool list view hires
    /// </summary>
    public interface IToolListViewHiRes : IToolGridDevice
    {
        /// <summary>
        /// ToolsView is the filtered view the grid binds to; the filter members below drive which
        /// tools it shows.
        /// </summary>
        ICollectionView ToolsView { get; }
        ICommand EditInstanceCommand { get; }
        List<string> FilterDropDownChoices { get; }
        /// <summary>
        /// Index into FilterDropDownChoices.
        /// </summary>
        int SelectedFilterChoiceIndex { get; }
        bool ShowFilterDropDown { get; }
        string FilterText { get; }

        bool SupportsFilters { get; }

        bool LeftFilterIsActive { get; }
        string LeftFilterToolTip { get; }
        string LeftFilterLabel { get; }

        /// <summary>
        /// Only the right filter has a visibility flag; the left one is always present.
        /// </summary>
        bool RightFilterIsVisible { get; }
        bool RightFilterIsActive { get; }
        string RightFilterToolTip { get; }
        string RightFilterLabel { get; }
    }
}
