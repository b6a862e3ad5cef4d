/*
 * Abstract overlay view model for tool selection with two lists, one not selected and one
 * selected, each with a label, a collection view and its own commands, plus finish and
 * special-function labels. Every member is abstract, so derived classes supply all behavior. The
 * two collection views have protected setters, so only derived classes can replace them.
 */
using System.ComponentModel;
using System.Windows.Input;
using ToolControlGUI.Shared;

namespace ToolControlGUI.Tools.Selectors
{
    public abstract class AbstractToolSelectVM : AbstractStandardDeviceOverlayVM, IToolGridDevice
    {
        public abstract bool DesktopMode { get; }
        public abstract string PrimaryHeader { get; }
        public abstract bool EmphasizeLocationDisplay { get; }

        public abstract string NotSelectedLabel { get; }
        public abstract ICollectionView NotSelectedCollectionView { get; protected set; }
        public abstract ICommand SelectCommand { get; }
        public abstract ICommand SelectAllCommand { get; }
        public abstract ICommand EditNotSelectedInstanceCommand { get; }

        /// <summary>
        /// This could be BEING TAKEN or BEING RETURNED
        /// </summary>
        public abstract string SelectedLabel { get; }
        public abstract ICollectionView SelectedCollectionView { get; protected set; }
        /// <summary>
        /// ClearCommand and ClearAllCommand belong to the selected side, mirroring SelectCommand
        /// and SelectAllCommand on the not-selected side.
        /// </summary>
        public abstract ICommand ClearCommand { get; }
        public abstract ICommand ClearAllCommand { get; }
        public abstract ICommand EditSelectedInstanceCommand { get; }
        public abstract string FinishLabel { get; }

        public abstract string SpecialFunctionLabel { get; }
        public abstract ICommand SpecialFunctionCommand { get; }
    }
}
