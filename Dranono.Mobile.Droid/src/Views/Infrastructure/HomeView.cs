/*
 * Fragments for the home and about screens, both shown in the main content area of MainViewModel's
 * view. The home fragment sets the advert image's caching and downsampling, shows the toolbar logo
 * on resume and hides it on stop, and runs a WebView setup step only in the Staging environment.
 * The about fragment turns double taps on its logo and on its text into two developer mode
 * commands, and loads a tinted logo image into the logo view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross;
using Dranono.Mobile.Core.Infrastructure.Handlers;
using FFImageLoading.Cache;
using FFImageLoading.Cross;
using Dranono.Mobile.Droid.Utils;
using FFImageLoading;
using FFImageLoading.Transformations;
using System;
using Dranono.Mobile.Droid.Views.Common;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Shared;
using Android.Widget;
using Android.Content;
using Dranono.Mobile.Services.Notifications.Enums;
using MvvmCross.Base;
using Android.Graphics;
using Dranono.Mobile.Core.Common.Constants.AnalyticConstants;
using Dranono.Mobile.Core.Infrastructure.Orchestration;
using Dranono.Mobile.Core.Account.Orchestration;
using Dranono.Mobile.Services;

namespace Dranono.Mobile.Droid.Views.Infrastructure
{
    /// <summary>
    /// No addToBackStack is given here, so MvvmCross uses its default for that setting.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.main_content)]
    [Register("dranono.droid.views.HomeView")]
    public class HomeView : BaseFragment<HomeViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_home;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetupAdvertImage(view);
            // A null title means this screen sets no text title.
            SetViewTitle(null);
            InitialiseWebViews(view.Context);
            return view;
        }

        private static void SetupAdvertImage(Android.Views.View view)
        {
            // The lookup gives null if the layout has no such view, so the settings are applied
            // only when the view is found.
            var advertImageElement = view.FindViewById<MvxCachedImageView>(Resource.Id.home_advert_image);

            if (advertImageElement is not null)
            {
                // With QA enabled, caching is turned off so each load fetches the advert again;
                // otherwise a cached copy is kept for one day.
                if (AppGlobals.QaEnvironmentEnabled)
                    advertImageElement.CacheType = CacheType.None;
                else
                    advertImageElement.CacheDuration = TimeSpan.FromDays(1);

                // With dip units, the downsample height of 225 is in density-independent pixels,
                // so at a density of 2 the image is decoded to about 450 pixels high.
                advertImageElement.DownsampleUseDipUnits = true;
                advertImageElement.DownsampleHeight = 225;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // This is paired with HideToolbarLogo in OnStop, so each return to the foreground
            // shows the logo again after a stop hid it.
            ShowToolbarLogo();
        }

        public override void OnStop()
        {
            base.OnStop();
            HideToolbarLogo();
        }

        private void InitialiseWebViews(Android.Content.Context context)
        {
            // The config provider is resolved from the MvvmCross container each time the view is
            // created, and environments other than Staging skip the initialiser.
            var environmentConfigProvider = Mvx.IoCProvider.Resolve<IEnvironmentConfigProvider>();
            if (environmentConfigProvider.Config.Environment == Services.PbEnvironment.Staging)
            {
                var nativeWebViewInitaliser = new NativeWebViewInitaliser(context);
                nativeWebViewInitaliser.InitialiseWebViewForBasicAuth();
            }
        }
    }

    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.main_content)]
    [Register("dranono.droid.views.AboutView")]
    public class AboutView : BaseFragment<AboutViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_about;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle("About");

            var logoImage = view.FindViewById<ImageView>(Resource.Id.about_image);
            var aboutTextView = view.FindViewById<TextView>(Resource.Id.about_text);

            SetupDoubleTaps(logoImage, aboutTextView);

            LoadLogoImage(logoImage);

            return view;
        }

        void SetupDoubleTaps(ImageView logoImage, TextView aboutTextView)
        {
            // Double tapping the logo runs NavigateToDeveloperModeCommand and double tapping the
            // text runs UnlockDeveloperModeCommand. Each view has its own detector, which is fed
            // by that view's Touch event.
            var imageGestureDetector = new GestureDetector(this.Context, new DoubleTapListener());
            imageGestureDetector.DoubleTap += (sender, e) => ViewModel.NavigateToDeveloperModeCommand.Execute();
            logoImage.Touch += (sender, e) => imageGestureDetector.OnTouchEvent(e.Event);

            var aboutGestureDetector = new GestureDetector(this.Context, new DoubleTapListener());
            aboutGestureDetector.DoubleTap += (sender, e) => ViewModel.UnlockDeveloperModeCommand.Execute();
            aboutTextView.Touch += (sender, e) => aboutGestureDetector.OnTouchEvent(e.Event);
        }

        //This class is needed to override the bool onDoubleTap method, otherwise the double tap is not registered
        private class DoubleTapListener : GestureDetector.SimpleOnGestureListener
        {
            public override bool OnDoubleTap(MotionEvent e) => true;
        }

        static void LoadLogoImage(ImageView imageView)
        {
            // Loads the compiled image resource named PBLogo, tints it with a solid colour and
            // shows it in the given image view.
            ImageService.Instance.LoadCompiledResource("PBLogo")
                .Transform(new TintTransformation { HexColor = "#400F4C", EnableSolidColor = true })
                .Into(imageView);
        }
    }
}
