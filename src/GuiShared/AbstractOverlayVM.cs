using System.ComponentModel;

namespace GuiShared
{
    /// <summary>
    /// How an overlay was closed.
    /// </summary>
    public enum OverlayFinishTypes
    {
        Normal,
        Error
    }

    public abstract class AbstractOverlayBaseVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True while the overlay holds changes that are not saved.
        /// </summary>
        public virtual bool IsChanged => false;

        /// <summary>
        /// True when SaveChanges and ClearChanges can be asked for from outside the overlay.
        /// </summary>
        public virtual bool SupportsSaveClearChanges => false;

        /// <summary>
        /// False when the changes could not be saved.
        /// </summary>
        public virtual bool SaveChanges() => true;

        public virtual void ClearChanges()
        {
        }
    }

    /// <summary>
    /// An overlay of a console: Launch hands it to the console's <see cref="OverlayManager"/>, which
    /// activates it when it is shown, and finishing closes it there.
    /// </summary>
    public abstract class AbstractOverlayVM : AbstractOverlayBaseVM
    {
        /// <param name="info">DMI of the console that shows the overlay</param>
        /// <param name="priority">Among the open overlays, one of the highest priority is shown</param>
        /// <param name="parent">The overlay that opened this one, if any</param>
        protected AbstractOverlayVM(IDisplayManagerInfo info, int priority, AbstractOverlayVM parent)
        {
            Info = info;
            Priority = priority;
        }

        public IDisplayManagerInfo Info { get; }

        public int Priority { get; }

        public virtual void Launch()
        {
            Info.OverlayManager.Launch(this);
        }

        /// <summary>
        /// Called by the <see cref="OverlayManager"/> each time the overlay becomes the shown one.
        /// </summary>
        public virtual void Activate()
        {
        }

        protected virtual void OnFinished()
        {
            Info.OverlayManager.Finish(this, OverlayFinishTypes.Normal);
        }

        public void HardCancel(OverlayFinishTypes finishType)
        {
            Info.OverlayManager.Finish(this, finishType);
        }
    }
}
