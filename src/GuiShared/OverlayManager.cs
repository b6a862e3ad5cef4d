using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common;

namespace GuiShared
{
    /// <summary>
    /// The open overlays of a console. The one it shows (Current) is the last launched of the highest
    /// priority; it is activated each time it becomes the shown one.
    /// </summary>
    public class OverlayManager : INotifyPropertyChanged
    {
        private readonly List<AbstractOverlayVM> mOverlays = new List<AbstractOverlayVM>();

        public event PropertyChangedEventHandler PropertyChanged;

        public AbstractOverlayVM Current { get; private set; }

        public bool IsChanged => GetChangedOverlays().Count > 0;

        public List<AbstractOverlayBaseVM> GetChangedOverlays()
        {
            lock (mOverlays)
                return mOverlays.Where(o => o.IsChanged).ToList<AbstractOverlayBaseVM>();
        }

        public void Launch(AbstractOverlayVM overlay)
        {
            lock (mOverlays)
            {
                if (!mOverlays.Contains(overlay))
                    mOverlays.Add(overlay);
            }

            ShowTop();
        }

        /// <summary>
        /// Closes the overlay; finishing one that is not open does nothing.
        /// </summary>
        public void Finish(AbstractOverlayVM overlay, OverlayFinishTypes finishType)
        {
            lock (mOverlays)
            {
                if (!mOverlays.Remove(overlay))
                    return;
            }

            Log.Write($"{overlay.GetType().Name} finished: {finishType}");
            ShowTop();
        }

        private void ShowTop()
        {
            AbstractOverlayVM top;
            lock (mOverlays)
            {
                var highest = mOverlays.Select(o => o.Priority).DefaultIfEmpty().Max();
                top = mOverlays.LastOrDefault(o => o.Priority == highest);
                if (top == Current)
                    return;

                Current = top;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Current)));
            top?.Activate();
        }
    }
}
