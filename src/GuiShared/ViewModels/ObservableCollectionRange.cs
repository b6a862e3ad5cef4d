/*
 * Adds no members to ObservableCollection<T>.
 */
using System.Collections.ObjectModel;

namespace GuiShared.ViewModels
{
    public class ObservableCollectionRange<T> : ObservableCollection<T>
    {
    }
}
