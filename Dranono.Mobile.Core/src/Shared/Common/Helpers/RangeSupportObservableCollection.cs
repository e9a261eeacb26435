using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Dranono.Mobile.Shared.Common.Helpers
{
    /// <summary>
    /// An observable collection that adds a range of items with one Reset notification.
    /// </summary>
    public class RangeSupportObservableCollection<T> : ObservableCollection<T>
    {
        public RangeSupportObservableCollection()
        {
        }

        public RangeSupportObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
