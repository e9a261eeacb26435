using Xamarin.Forms;

namespace Dranono.Mobile.Shared.Common.Controls
{
    /// <summary>
    /// A button drawn as a text link.
    /// </summary>
    public class LinkButton : Button
    {
        public LinkButton()
        {
            BackgroundColor = Color.Transparent;
            BorderWidth = 0;
        }
    }

    /// <summary>
    /// An entry drawn without the platform's underline or border.
    /// </summary>
    public class EntryNoBorder : Entry
    {
    }

    /// <summary>
    /// Shows the page's content once it has loaded, and a loading indicator while the page's view
    /// model IsInitialising.
    /// </summary>
    public class LoadPageStatusView : ContentView
    {
        public static readonly BindableProperty PageContentProperty = BindableProperty.Create(nameof(PageContent), typeof(View), typeof(LoadPageStatusView),
            propertyChanged: (bindable, oldValue, newValue) => ((LoadPageStatusView)bindable).Layout((View)newValue));

        private readonly ActivityIndicator _loading = new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        public LoadPageStatusView()
        {
            _loading.SetBinding(IsVisibleProperty, "IsInitialising");
            Content = new Grid { Children = { _loading } };
        }

        public View PageContent
        {
            get => (View)GetValue(PageContentProperty);
            set => SetValue(PageContentProperty, value);
        }

        private void Layout(View pageContent)
        {
            var grid = new Grid();
            if (pageContent != null)
                grid.Children.Add(pageContent);
            grid.Children.Add(_loading);
            Content = grid;
        }
    }
}
