/*
 * Combines status filter buttons and the hi-res tool list, adding a current-user flag and a
 * session tool change.
 */
using ToolControlGUI.Tools;
using ToolControlGUI.Tools.Filters;

namespace ToolControlGUI.ToolCrib
{
    public interface IToolCribToolListVM : IStatusFilterButtons, IToolListViewHiRes
    {
        bool ShowCurrentUser { get; }
        SessionToolChangeVM SessionToolChange { get; }
    }
}
