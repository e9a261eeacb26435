/*
 * Supplies the common page base for the app. It shares one resource dictionary across pages,
 * records the last allocated page size globally, and pads content by the iOS safe area. On each
 * appearance it tells the bound view model and re-subscribes to unread-notification updates. Each
 * update drives either an alert toolbar item with a badge or a stored initial badge value. The
 * alert item is created only when it was requested at construction and a user is logged in. The
 * item is built then, or lazily on the first update that finds it missing.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace Dranono.Mobile.Core.Common.Base
{
    public class BasePage : ContentPage
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create("Content",
                typeof(View),
                typeof(BasePage),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnContentChanged);

        /// <summary>
        /// Alert toolbar item; it stays null until PerformInitialToolbarSetup runs, and
        /// HandleNotificationMessage checks it for that reason.
        /// </summary>
        ToolbarItem _barAlertItem;
        readonly bool _showAlertToolbarItem;
        /// <summary>
        /// Fetched from the container in PerformInitialToolbarSetup, or lazily in
        /// HandleNotificationMessage when no toolbar item is shown.
        /// </summary>
        IToolbarItemBadgeService _badgeService;

        readonly INotificationsController _notificationsController;
        protected bool _useWireframeRecording = true;
        public Color LeftBackgroundColor { get; set; } = Color.Default;
        public Color RightBackgroundColor { get; set; } = Color.Default;

        public BasePage(bool showAlertToolbarItem = false)
        {
            _showAlertToolbarItem = showAlertToolbarItem;
            // If nobody is logged in yet, the item is not built here; a later notification update
            // builds it once login has happened.
            if (showAlertToolbarItem && AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                PerformInitialToolbarSetup();
            }

            NavigationPage.SetBackButtonTitle(this, "");
            _notificationsController = IoC.Container.Get<INotificationsController>();
            // Pages with no resources of their own fall back to the single shared dictionary
            // instance.
            if (Resources == null || Resources.Count == 0)
            {
                Resources = PBResourceDictionary.Instance;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Every sized page overwrites this global, so it holds the size of whichever page was
            // allocated last.
            AppGlobals.ScreenSize = new Size(width, height);
        }

        /// <summary>
        /// Routes an unread count either to the badge on this page's alert item or, when no item is
        /// shown, to the badge service as an initial value. The count is then also passed to an
        /// IBadgeService if one is registered.
        /// </summary>
        void HandleNotificationMessage(RefreshNotificationAlertMessage msg)
        {
            if (_showAlertToolbarItem && AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                // A page built before login has no item yet, so it is created on the first update
                // after login.
                if (_barAlertItem == null)
                {
                    PerformInitialToolbarSetup();
                }

                _badgeService.SetBadge(this, _barAlertItem, msg.Count);
            }
            else
            {
                if (_badgeService == null)
                {
                    _badgeService = IoC.Container.Get<IToolbarItemBadgeService>();
                }

                _badgeService.SetInitalBadageValue(msg.Count);
            }

            // TryGet can yield null when nothing is registered, and then this forwarding step is
            // skipped.
            IoC.Container.TryGet<IBadgeService>()?.SetBadgeService(msg.Count);
        }

        /// <summary>
        /// Configures the badge colours before creating the item, whose command opens the
        /// notifications screen, and adds it to this page's toolbar.
        /// </summary>
        void PerformInitialToolbarSetup()
        {
            _badgeService = IoC.Container.Get<IToolbarItemBadgeService>();
            _badgeService.BackgroundColor = Color.Red;
            _badgeService.TextColor = Color.White;
            _barAlertItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Command = new Command(Navigator.NavigateToNotifications),
                IconImageSource = new FileImageSource { File = "BarAlert" }
            };
            ToolbarItems.Add(_barAlertItem);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetMargins();
            (BindingContext as BaseViewModel)?.OnPageAppearing();
            SubscribeToMessages();
        }

        void SetMargins()
        {
            // Only iOS gets safe-area margins; on other platforms the content margin is left
            // unchanged.
            if (Device.RuntimePlatform.Equals("iOS"))
            {
                var safeInsets = this.On<iOS>().SafeAreaInsets();
                Content.Margin = new Thickness(0, safeInsets.Top, 0, safeInsets.Bottom);
            }
        }

        void SubscribeToMessages()
        {
            // OnAppearing runs every time the page is shown, so the old subscription is removed
            // first; otherwise each appearance would add another handler and one update would
            // refresh the badge several times.
            MessagingCenter.Unsubscribe<INotificationsController>(this,
                NotificationsController.NotificationsUpdatedMessage);
            MessagingCenter.Subscribe<INotificationsController>(this,
                NotificationsController.NotificationsUpdatedMessage,
                c =>
                {
                    HandleNotificationMessage(
                        new RefreshNotificationAlertMessage(c.GetUnreadNotificationsCount()));
                });

            if (_showAlertToolbarItem && AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                // Waits 500 ms in the background, then reads the current unread count and applies
                // it on the UI thread. The page therefore shows a badge even if no update message
                // arrives. Faults of the background task go to HandleFault.
                Task.Run(async () => 
                {
                    await Task.Delay(500);
                    Device.BeginInvokeOnMainThread(() => {
                        HandleNotificationMessage(
                            new RefreshNotificationAlertMessage(_notificationsController.GetUnreadNotificationsCount()));
                    });
                }).HandleFault("HandleNotificationMessage");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as BaseViewModel)?.OnPageDisappearing();
        }

        static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var page = (BasePage)bindable;
            // A null value on a non-popup page is replaced by an empty stack layout. Any other
            // value, and any value on a popup page, is assigned as the content unchanged.
            if (!(page is BasePopupPage) &&  newValue == null)
            {
                page.Content = ConstructPageContent(newValue);
            }
            else
            {
                page.Content = (View)newValue;
            }
        }

        /// <summary>
        /// Wraps the given view in a fill-both stack layout and stretches the view the same way. A
        /// null or non-View argument gives an empty layout.
        /// </summary>
        static StackLayout ConstructPageContent(object pageContent)
        {
            StackLayout layout = CreateBaseView();

            if (pageContent != null)
            {
                var view = pageContent as View;
                if (view != null)
                {
                    view.VerticalOptions = LayoutOptions.FillAndExpand;
                    view.HorizontalOptions = LayoutOptions.FillAndExpand;
                    layout.Children.Add(view);
                }
            }

            return layout;
        }

        static StackLayout CreateBaseView()
        {
            StackLayout layout = new StackLayout();

            layout.VerticalOptions = LayoutOptions.FillAndExpand;
            layout.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Zero spacing keeps the wrapped view flush with the layout edges.
            layout.Spacing = 0;

            return layout;
        }
    }
}
