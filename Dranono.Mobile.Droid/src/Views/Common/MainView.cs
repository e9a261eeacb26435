/*
 * Hosts an Android activity that inflates the drawer layout, asks its view model to show the home
 * and menu views on a fresh start, and records any deep link found in the launch intent. Later
 * intents and resumes send push notification data and deep links through services resolved from
 * the container, and navigation is queued on the main thread. Toolbar items handed in through
 * SetMenuItems are kept in a list, rebuilt into the options menu and matched back by their text
 * when one is selected. The activity also records a quick exit after the home page loads, and
 * shows or hides a demo mode label when a demo mode message arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using MvvmCross;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.Factories.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Enums;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Settings;
using Dranono.Mobile.Core.Common.Infrastructure.Settings.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Utils.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Validators.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Core.Infrastructure.Adapters.Interfaces;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Droid.Services.PushNotifications;
using Dranono.Mobile.Droid.Services.Registration;
using Dranono.Mobile.Droid.Services.Remoting;
using Dranono.Mobile.Droid.Services.Settings.Storage;
using Dranono.Mobile.Middleware.Factories.Interfaces;
using Dranono.Mobile.Middleware.Infrastructure.Resolvers.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Remoting;
using Dranono.Mobile.Services.Common.Utils;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.Common.Validators;
using Dranono.Mobile.Services.Infrastructure.Resolvers;
using Dranono.Mobile.Services.InversionOfControl;
using Xamarin.Essentials;
using Xamarin.Forms;

using Application = Android.App.Application;
using Platform = Xamarin.Essentials.Platform;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;
using Toast = Android.Widget.Toast;
using ToastLength = Android.Widget.ToastLength;
using TextView = Android.Widget.TextView;
using ToolbarItem = Xamarin.Forms.ToolbarItem;
using View = Android.Views.View;
using Log = NLog.LogManager;

namespace Dranono.Mobile.Droid.Views.Common
{
    /// <summary>
    /// With SingleTop launch mode, an intent for this activity while it is already on top goes to
    /// OnNewIntent instead of creating a new instance, so deep links and notifications are handled
    /// both there and in OnCreate.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Label = "Main", Theme = "@style/AppTheme", LaunchMode = LaunchMode.SingleTop, Name = "com.dranono.app.views.MainView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainView : BaseCompatActivity<MainViewModel>
    {
        private static readonly NLog.ILogger Logger = Log.GetCurrentClassLogger();

        /// <summary>
        /// Holds the toolbar items last passed to SetMenuItems. OnCreateOptionsMenu builds entries
        /// from it, and OnOptionsItemSelected finds an item again by its text, so when two items
        /// share a text the first one wins.
        /// </summary>
        private readonly List<ToolbarItem> _menuItems = new List<ToolbarItem>();

        /// <summary>
        /// Kept so that OnStart can pass the same saved state to the presenter when Forms has to be
        /// initialised there.
        /// </summary>
        private Bundle _bundle;

        public DrawerLayout DrawerLayout { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _bundle = bundle;

            Initializer.InitFFImageLoading();
            Initializer.InitDialogs(this);

            // The presenter receives this activity and its state before the content view is set
            // and before any view model command below runs.
            PbFormsDroidPagePresenter.SetBundleAndContext(this, bundle);

            SetContentView(Resource.Layout.v_main);

            DrawerLayout = FindViewById<DrawerLayout>(Resource.Id.DrawerLayout);

            // A null bundle means a fresh start rather than a recreation from saved state. Home
            // and menu are shown only then, so a recreation does not push them a second time.
            if (bundle == null)
            {
                ViewModel.ShowHomeCommand.Execute(null);
                ViewModel.ShowMenuViewModelCommand.Execute(null);
            }

            // A link in the launch intent is parsed as a startup link, which only stores the raw
            // URL; no navigation is started here.
            if (Intent?.Data != null)
            {
                ParseAndroidDeepLink(this, Intent.Data, true);
            }

            SetupDemoModeMessages();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // When Forms is not initialised by the time the activity starts, the presenter gets
            // the context and the stored bundle again before Forms is initialised.
            if (!Forms.IsInitialized)
            {
                PbFormsDroidPagePresenter.SetBundleAndContext(this, _bundle);
                PbFormsDroidPagePresenter.InitForms();
            }

            // Push notification setup runs on every start, not only on creation.
            Initializer.InitPushNotifications(this);
        }

        public void SetMenuItems(IList<ToolbarItem> items)
        {
            // Clearing before adding replaces the previous set instead of appending to it.
            _menuItems.Clear();
            _menuItems.AddRange(items);
            // Makes Android call OnCreateOptionsMenu again so the menu is rebuilt from the new
            // list.
            InvalidateOptionsMenu();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            if (_menuItems != null)
            {
                foreach (var menuItem in _menuItems)
                {
                    // Entries are added by title only and get no id of their own, which is why
                    // selection is matched by text further down.
                    menu.Add(menuItem.Text);
                }
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            //Handle home button clicked
            if (item.ItemId == 16908332)
            {
                DrawerLayout.OpenDrawer(GravityCompat.Start);
                return true;
            }

            // Compares the selected item's string form with each stored text. An item with no
            // match falls through to the base handling.
            var selectMenuItem = _menuItems.FirstOrDefault(x => x.Text.Equals(item.ToString()));

            if (selectMenuItem != null)
            {
                // The command runs with a null parameter, and returning true marks the selection
                // as consumed.
                selectMenuItem.Command.Execute(null);

                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Back first closes an open drawer; only when the drawer is closed or missing does the
            // base back handling run.
            if (DrawerLayout != null && DrawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                DrawerLayout.CloseDrawers();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        public void HideSoftKeyboard()
        {
            // Without a focused view there is no window token to hide the keyboard from, so the
            // method returns.
            if (CurrentFocus == null)
            {
                return;
            }

            var inputMethodManager = (InputMethodManager)GetSystemService(InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            // Focus is cleared after hiding, so the focused view no longer holds it.
            CurrentFocus.ClearFocus();
        }

        protected override void OnNewIntent(Intent intent)
        {
            Logger.Debug("OnNewIntent [Intent={0}, Intent.Extras.IsEmpty={1}, Intent.Data={2}]", Intent != null, Intent?.Extras?.IsEmpty ?? true, Intent?.Data != null);

            base.OnNewIntent(intent);
            // The new intent's notification data goes to the manager first. OnResume, which
            // Android calls after OnNewIntent, then reads the current notification values from the
            // same manager.
            PushNotificationManager.ProcessNotifications(this, intent);

            if (intent?.Data != null)
            {
                // A link arriving while the app runs goes through the deep linking handler and is
                // then navigated to straight away.
                ParseAndroidDeepLink(this, intent.Data, false);

                CheckForDeepLinkRedirection();
            }
        }

        public override void OnRequestPermissionsResult(
            int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwards the result to Xamarin.Essentials so its pending permission requests can
            // complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private void ProcessPushNotification(string id, string userid)
        {
            Logger.Debug("Processing push notification {0}", id);

            var navigationService = Mvx.IoCProvider.Resolve<INavigationService>();
            var dialogService = Mvx.IoCProvider.Resolve<IMessageDialog>();
            var notificationsController = Mvx.IoCProvider.Resolve<INotificationsController>();
            var appMessagingCenter = Mvx.IoCProvider.Resolve<IAppMessagingCenter>();

            // Nothing happens when no user is logged in. OnResume still clears the notification
            // data afterwards.
            if (AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                // A userid that does not parse as an int skips the ownership check. For example,
                // "42" against logged-in user 7 shows the alert and stops, while an empty userid
                // goes on to view the item.
                if (int.TryParse(userid, out var notificationUserId))
                {
                    if (!AuthenticationHelper.LoggedInUser.Id.Equals(notificationUserId))
                    {
                        dialogService.Alert(
                            "The notification you received is for another person. To view this notification they need to login.",
                            null,
                            "OK",
                            null);
                        return;
                    }
                }

                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    var notificationHandled = false;

                    try
                    {
                        var currentId = PushNotificationManager.GetCurrentNotificationStringValue("id");
                        notificationHandled = await notificationsController.ViewItem(currentId);
                    }
                    catch (Exception ex)
                    {
                        // After a failure notificationHandled stays false, so the code falls back
                        // to the notifications list below.
                        IoC.Container.Get<IEventTrackerService>()
                            .TrackException(ex, EventAreaTypes.PushNotification, nameof(MainView) + "." + nameof(ProcessPushNotification));
                    }

                    if (!notificationHandled)
                    {
                        // When the notifications view is already on top, a refresh message is
                        // published instead of pushing a second copy.
                        if (navigationService.IsViewModelTopOfStack(typeof(NotificationsViewModel)))
                        {
                            Logger.Debug("Refreshing notifications view");
                            appMessagingCenter.PublishNotificationsRefreshRequiredMessage(this);
                        }
                        else
                        {
                            Logger.Debug("Navigating to notifications view");
                            await navigationService.Navigate<NotificationsViewModel>();
                        }
                    }
                });
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            var id = PushNotificationManager.GetCurrentNotificationStringValue("id");

            if (!string.IsNullOrWhiteSpace(id))
            {
                Logger.Debug("Detected recent notification");
                var userid = PushNotificationManager.GetCurrentNotificationStringValue("userid");
                ProcessPushNotification(id, userid);
                // Clearing the stored data and dismissing active notifications after processing
                // keeps a later resume from handling the same notification again.
                PushNotificationManager.ClearCurrentNotificationData();
                PushNotificationManager.DismissActiveNotifications(this);
            }
        }

        protected override void OnStop()
        {
            var currentTime = DateTime.Now;

            var eventTracker = IoC.Container.Get<IEventTrackerService>();

            // An exit counts when the stop comes within BounceTime of the home page loading. For
            // example, with a load 20 seconds earlier and a BounceTime of 30 seconds, the event is
            // tracked.
            if (currentTime.Ticks - eventTracker.HomePageLoadedAt.Ticks <= AppGlobals.BounceTime.Ticks)
            {
                eventTracker.TrackEvent("ExitedWithinBounceTime");
            }

            base.OnStop();
        }

        /// <summary>
        /// Only stores the link in the redirection service and never navigates. It is static, so
        /// any context can be passed, and that context is used only for the error toast.
        /// </summary>
        public static void ParseAndroidDeepLink(Context context, Android.Net.Uri uri, bool isStartupLink)
        {
            try
            {
                // A null uri or an empty path returns before the service is touched, so any link
                // stored earlier stays in place.
                if (string.IsNullOrEmpty(uri?.Path))
                {
                    return;
                }

                var redirectionService = IoC.Container.Get<IRedirectionService>();

                if (!isStartupLink)
                {
                    // TryGet is used because the handler may not be registered; without one, the
                    // link is dropped silently.
                    var deepLinkingHandler = IoC.Container.TryGet<IDeepLinkingHandler>();
                    if (deepLinkingHandler is null)
                    {
                        return;
                    }

                    redirectionService.AppUrlAndData = deepLinkingHandler.GetAppUrlAndData(uri.ToString(), true);
                }
                else
                {
                    // A startup link keeps only the original URL; no app URL or data is resolved
                    // for it here.
                    redirectionService.AppUrlAndData = new AppUrlDataModel { OriginalUrl = uri.ToString() };
                }

                redirectionService.IsStartupLink = isStartupLink;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                IoC.Container.TryGet<IEventTrackerService>()?.TrackException(ex, EventAreaTypes.DeepLinking, nameof(ParseAndroidDeepLink));
                Toast.MakeText(context, "Unable to load URL link", ToastLength.Short).Show();
            }
        }

        private void CheckForDeepLinkRedirection()
        {
            var redirectionService = Mvx.IoCProvider.Resolve<IRedirectionService>();
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // The catch is inside the action, as what the awaited navigation throws reaches
                // only this async action.
                try
                {
                    if (redirectionService.AppUrlAndData != null)
                    {
                        var navigationService = IoC.Container.Get<INavigationService>();
                        var url = redirectionService.AppUrlAndData.AppUrl;
                        var urlData = redirectionService.AppUrlAndData.Data;

                        // Navigation happens only once the app is initialised; otherwise the
                        // stored link is left untouched in the service.
                        if (AppGlobals.IsInitialised)
                        {
                            // The service is cleared before the await, so it no longer holds the
                            // link while navigation runs or after navigation fails.
                            redirectionService.Clear();

                            await navigationService.Navigate(url, urlData);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    IoC.Container.Get<IEventTrackerService>().TrackException(ex, EventAreaTypes.DeepLinking, nameof(CheckForDeepLinkRedirection));
                    Toast.MakeText(this, "Unable to load URL link", ToastLength.Short).Show();
                }
            });
        }

        private void SetupDemoModeMessages()
        {
            // Subscribes with this activity as the subscriber, so every demo mode refresh message
            // calls back into this instance.
            IoC.Container.Get<IAppMessagingCenter>()
                .SubscribeToDemoModeRefreshMessage(this, (message) =>
                {
                    // The handler is moved onto the main thread because it changes a view's
                    // visibility.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnDemoModeChange();
                    });
                });
        }

        private void OnDemoModeChange()
        {
            // The label is looked up on each change. Gone removes it from the layout, rather than
            // only hiding it.
            var textDemoMode = FindViewById<TextView>(Resource.Id.TextDemoMode);

            if (AppGlobals.EnableDemoMode)
            {
                textDemoMode.Visibility = ViewStates.Visible;
            }
            else
            {
                textDemoMode.Visibility = ViewStates.Gone;
            }
        }
    }
}
