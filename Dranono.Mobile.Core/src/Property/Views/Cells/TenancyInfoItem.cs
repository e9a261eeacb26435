using Xamarin.Forms;

namespace Dranono.Mobile.Core.Property.Views.Cells
{
    /// <summary>
    /// One line of the tenancy information: its title and its value.
    /// </summary>
    public class TenancyInfoItem : ContentView
    {
        public static readonly BindableProperty ItemTitleProperty = BindableProperty.Create(nameof(ItemTitle), typeof(string), typeof(TenancyInfoItem));
        public static readonly BindableProperty ItemValueProperty = BindableProperty.Create(nameof(ItemValue), typeof(string), typeof(TenancyInfoItem));

        public TenancyInfoItem()
        {
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(ItemTitle), source: this));
            var value = new Label();
            value.SetBinding(Label.TextProperty, new Binding(nameof(ItemValue), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { title, value } };
        }

        public string ItemTitle
        {
            get => (string)GetValue(ItemTitleProperty);
            set => SetValue(ItemTitleProperty, value);
        }

        public string ItemValue
        {
            get => (string)GetValue(ItemValueProperty);
            set => SetValue(ItemValueProperty, value);
        }
    }
}
