/*
 * A Xamarin.Forms page base that hosts a header, a list view and a footer supplied through
 * bindable properties, and shows the status message that matches the page state of an
 * IListViewModel binding context. Each property's change callback copies the new value into the
 * matching named container on the page. On appearing, the page watches the view model's
 * IsRefreshing and PageState and applies the current state once. On disappearing, it clears those
 * watchers. All visibility and refresh changes are dispatched to the main thread.
 */
using System.Linq;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared.Common.ViewModels.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewPage : BasePage
    {
        /// <summary>
        /// Registered under the name FooterContent but read and written through ListFooterContent;
        /// inside the callback, FooterContent is the page's container, whose Content receives the
        /// value.
        /// </summary>
        public static readonly BindableProperty FooterContentProperty =
            BindableProperty.Create(
                "FooterContent",
                typeof(View),
                typeof(ListViewPage),
                null,
                BindingMode.OneWay,
                propertyChanged: OnFooterContentChanged);

        public static readonly BindableProperty HeaderContentProperty =
            BindableProperty.Create(
                "HeaderContent",
                typeof(View),
                typeof(ListViewPage),
                null,
                BindingMode.OneWay,
                propertyChanged: OnHeaderContentChanged);

        /// <summary>
        /// Defaults to white; the callback copies the colour onto the HeaderContent container's
        /// background.
        /// </summary>
        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(
                "HeaderBackgroundColor",
                typeof(Color),
                typeof(ListViewPage),
                Color.White,
                BindingMode.OneWay,
                propertyChanged: OnHeaderBackgroundColorPropertyChanged);

        public static readonly BindableProperty ListViewContentProperty =
            BindableProperty.Create(
                "ListViewContent",
                typeof(ListView),
                typeof(ListViewPage),
                null,
                BindingMode.OneWay,
                propertyChanged: OnListViewContentChanged);

        /// <summary>
        /// Each status element is visible when the page state is in its array. WorkingOffline is in
        /// both ContentStates and WorkingOfflineStates, so the list and the working-offline message
        /// show together. Subclasses can reassign these arrays to change the mapping.
        /// </summary>
        protected PageState[] LoadingStates = {PageState.Loading};
        protected PageState[] ContentStates = {PageState.Result, PageState.WorkingOffline};
        protected PageState[] ErrorStates = {PageState.Error};
        protected PageState[] OfflineStates = {PageState.Offline};
        protected PageState[] NoResultsStates = {PageState.NoResults};
        protected PageState[] WorkingOfflineStates = {PageState.WorkingOffline};
        protected PageState[] TimeoutStates = {PageState.Timeout};
        protected PageState[] InvalidQueryStates = {PageState.InvalidQuery};
        protected PageState[] AwaitingLoginStates = {PageState.AwaitingLogin};

        public ListViewPage() : base(false)
        {
            // Creates the named containers and messages that the change callbacks and
            // UpdatePageState write to.
            InitializeComponent();
        }

        private static void OnFooterContentChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = (ListViewPage) bindable;
            view.FooterContent.Content = view.ListFooterContent;
        }

        private static void OnHeaderContentChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = (ListViewPage) bindable;
            view.HeaderContent.Content = view.ListHeaderContent;
        }

        private static void OnHeaderBackgroundColorPropertyChanged(BindableObject bindable, object oldvalue,
            object newvalue)
        {
            // Color is a value type, so a null here cannot be unboxed; the background is then left
            // as it was.
            if (newvalue == null)
            {
                return;
            }

            var view = (ListViewPage) bindable;
            view.HeaderContent.BackgroundColor = (Color) newvalue;
        }

        private static void OnListViewContentChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = (ListViewPage) bindable;
            view.MainContent.Content = view.ListMainContent;
        }


        public View ListHeaderContent
        {
            get => (View) GetValue(HeaderContentProperty);
            set => SetValue(HeaderContentProperty, value);
        }

        public Color HeaderBackgroundColor
        {
            get => (Color) GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        public ListView ListMainContent
        {
            get => (ListView) GetValue(ListViewContentProperty);
            set => SetValue(ListViewContentProperty, value);
        }

        public View ListFooterContent
        {
            get => (View) GetValue(FooterContentProperty);
            set => SetValue(FooterContentProperty, value);
        }

        protected override void OnAppearing()
        {
            // Without an IListViewModel binding context, the method returns before
            // base.OnAppearing, and nothing is watched.
            var viewModel = BindingContext as IListViewModel;
            if (viewModel == null)
            {
                return;
            }

            viewModel.WatchProperty(nameof(IListViewModel.IsRefreshing),
                () =>
                {
                    // This null check runs on the notifying thread before the dispatch, so a list
                    // assigned later is still skipped for this change.
                    if (ListMainContent == null)
                    {
                        return;
                    }

                    // BeginRefresh and EndRefresh touch the ListView, so they are posted to the
                    // main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (viewModel.IsRefreshing)
                        {
                            ListMainContent.BeginRefresh();
                        }
                        else
                        {
                            ListMainContent.EndRefresh();
                        }
                    });
                });
            viewModel.WatchProperty(nameof(IListViewModel.PageState), () => { UpdatePageState(viewModel.PageState); });
            base.OnAppearing();
            // Applies the current state right away, so the page matches the view model without
            // waiting for a PageState change.
            UpdatePageState(viewModel.PageState);
        }

        protected override void OnDisappearing()
        {
            (BindingContext as IListViewModel)?.ClearWatchers();
            base.OnDisappearing();
        }

        private void UpdatePageState(PageState pageState)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var content = MainContent.Content;
                // If no list has been set, no message visibility is changed for this state.
                if (content == null)
                {
                    return;
                }

                // Example: Loading shows only LoadingMessage. WorkingOffline shows the list and
                // WorkingOfflineMessage and hides every other message.
                var noResults = NoResultsStates.Contains(pageState);
                content.IsVisible = ContentStates.Contains(pageState);
                LoadingMessage.IsVisible = LoadingStates.Contains(pageState);
                HasErrorMessage.IsVisible = ErrorStates.Contains(pageState);
                GoBackMessage.IsVisible = InvalidQueryStates.Contains(pageState);
                IsOfflineMessage.IsVisible = OfflineStates.Contains(pageState);
                NoResultsFoundMessage.IsVisible = noResults;
                WorkingOfflineMessage.IsVisible = WorkingOfflineStates.Contains(pageState);
                HasTimedOutMessage.IsVisible = TimeoutStates.Contains(pageState);
                AwaitingLoginMessage.IsVisible = AwaitingLoginStates.Contains(pageState);
            });
        }
    }
}
