using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Controls.MultiColumnViewControl
{
    /// <summary>
    /// A grid of tiles, MaxColumns to a row and TileHeight high, one MultiColumnViewItemTemplate per
    /// item of ItemsSource; tapping a tile runs Command with its item.
    /// </summary>
    public class MultiColumnView : Grid
    {
        private IEnumerable _itemsSource;

        public int MaxColumns { get; set; } = 1;

        public float TileHeight { get; set; }

        public ICommand Command { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged oldItems)
                    oldItems.CollectionChanged -= OnItemsChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged newItems)
                    newItems.CollectionChanged += OnItemsChanged;
                Populate();
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Populate();

        private void Populate()
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            for (var column = 0; column < MaxColumns; column++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            if (_itemsSource == null)
                return;

            var index = 0;
            foreach (var item in _itemsSource)
            {
                if (index % MaxColumns == 0)
                    RowDefinitions.Add(new RowDefinition { Height = TileHeight });
                var tile = new MultiColumnViewItemTemplate(item);
                var tapped = item;
                tile.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        if (Command?.CanExecute(tapped) == true)
                            Command.Execute(tapped);
                    })
                });
                Children.Add(tile, index % MaxColumns, index / MaxColumns);
                index++;
            }
        }
    }
}
