/*
 * A list that can notify bound views of changes and also carries a key, such as a group heading
 * for a grouped list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public class Grouping<TK, T> : ObservableCollection<T>
    {
        public TK Key { get; set; }

        public Grouping(TK key, IEnumerable<T> items)
        {
            Key = key;
            // Adding through the inner Items list fills the group without raising change
            // notifications, and null items throws.
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
