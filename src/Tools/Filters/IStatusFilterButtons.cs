/*
 * Data for status filter buttons: current and alternate selected tool stats with height and
 * collapse flags, the managed-out tool count, login state, and toggle and inventory commands.
 */
using System.Windows.Input;
using ToolControlOperations;

namespace ToolControlGUI.Tools.Filters
{
    public interface IStatusFilterButtons
    {
        ToolListStats CurrentSelectedStats { get; }
        int CurrentSelectedStatsHeight { get; }

        ToolListStats AltSelectedStats { get; }
        bool AltSelectedStatsCollapsed { get; }

        ICommand ToggleCurrentUserAllUsersCommand { get; }
        int NumManagedOutTools { get; }
        bool IsEmployeeLoggedIn { get; }
        ICommand ShowInventoryCommand { get; }
    }
}
