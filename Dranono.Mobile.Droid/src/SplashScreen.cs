/*
 * Launcher activity that shows a splash layout with a pulsing logo while MvvmCross starts the app.
 * If the application has not initialised the globals, creation first subscribes the global
 * exception handler, configures Firebase and Crashlytics, and records this activity as current. It
 * then sets up dialogs, Xamarin.Essentials and image loading. Launch notifications and deep links
 * on the intent are handed on before the logo animation starts. NoHistory keeps the splash off the
 * back stack once the app moves on.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Java.Interop;
using MvvmCross.Platforms.Android.Views;
using Firebase;
using Firebase.Crashlytics;
using FFImageLoading.Config;
using FFImageLoading.Forms.Platform;
using FFImageLoading.Helpers;
using MvvmCross;
using NLog;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Environment;
using Dranono.Mobile.Droid.Services;
using Dranono.Mobile.Droid.Services.PushNotifications;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Infrastructure;
using Environment = Dranono.Mobile.Core.Common.Infrastructure.Environment.EnvironmentConfig;
using Dranono.Mobile.Droid.Utils;
using Xamarin.Essentials;

namespace Dranono.Mobile.Droid
{
    [Activity(Label = "Dranono",  Name = "com.dranono.app.SplashScreen", MainLauncher = true, Theme = "@style/Theme.Splash", Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_launcher_round", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public SplashScreen()
            : base(Resource.Layout.View_SplashScreen)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Logs only whether intent, extras and data are present, never their contents. When
            // the intent or its extras are null, the extras flag reports true.
            Logger.Debug($"OnCreate [Intent={Intent != null}, Intent.Extras.IsEmpty={Intent?.Extras?.IsEmpty ?? true}, Intent.Data={Intent?.Data != null}]");

            //This occurs rarely.
            //Strange OS state where MainApplication is not created despite SplashScreen being created.
            //Observe when MainApplication is required somewhere.
            if (!AppGlobals.IsInitialised)
            {
                // On this path the exception handler, Firebase and the current activity hooks are
                // set before base.OnCreate, so they are in place before the base activity creation
                // runs.
                GlobalExceptionHandler.Subscribe();
                InitFirebase();

                EventTrackerService.CurrentActivity = this;

                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;
                base.OnCreate(bundle);
            }
            else
            {
                base.OnCreate(bundle);
            }

            // Setup
            Initializer.InitDialogs(this);
            Platform.Init(this, bundle); // This must occur before any Essentials usage
            SetupFFImageLoading();

            //Android Notifications
            PushNotificationManager.ProcessNotifications(this, Intent); // Set this BEFORE initialising Xam.Forms (LandingPageVM reads the launch notification)

            // IntentHandlerActivity routes deep-link URIs here when the app is not initialised
            // yet. The URI is parsed with true as the last argument.
            if (Intent?.Data != null)
                Views.Common.MainView.ParseAndroidDeepLink(this, Intent.Data, true);

            //Login animation
            var logo = FindViewById<ImageView>(Resource.Id.Splash_ImageView_LaunchIcon);
            // AnimateLogo returns early on a null view, so a layout without this id simply skips
            // the animation.
            AnimateLogo(logo);
        }

        private void AnimateLogo(ImageView logo)
        {
            if (logo == null)
                return;

            // Three keyframes are spread over 1000 ms: the first 500 ms scale from 0.8 to 1, and
            // the last 500 ms hold at 1. Reverse mode then holds and shrinks back, giving a
            // repeating pulse.
            var scaleWidthAnim = ObjectAnimator.OfFloat(logo, "scaleX", 0.8f, 1f, 1f).SetDuration(1000);
            scaleWidthAnim.SetInterpolator(new Android.Views.Animations.AccelerateDecelerateInterpolator());
            scaleWidthAnim.RepeatCount = ValueAnimator.Infinite;
            scaleWidthAnim.RepeatMode = ValueAnimatorRepeatMode.Reverse;

            var scaleHeightAnim = ObjectAnimator.OfFloat(logo, "scaleY", 0.8f, 1f, 1f).SetDuration(1000);
            scaleHeightAnim.SetInterpolator(new Android.Views.Animations.AccelerateDecelerateInterpolator());
            scaleHeightAnim.RepeatCount = ValueAnimator.Infinite;
            scaleHeightAnim.RepeatMode = ValueAnimatorRepeatMode.Reverse;

            // The two axes use separate animators with the same duration and interpolator, started
            // back to back so the logo scales evenly.
            scaleWidthAnim.Start();
            scaleHeightAnim.Start();
        }

        private void SetupFFImageLoading()
        {
            Initializer.InitFFImageLoading();
        }

        /// <summary>
        /// Only an environment override selecting prod creates a named Firebase app from string
        /// resources. A null override or any other environment falls back to the default config's
        /// crash reporting flag.
        /// </summary>
        private void InitFirebase()
        {
            //check for override
            var overrideConfig = EnvironmentConfigProvider.GetEnvironmentOverride(new InternalFileStorageUtil());
            if (overrideConfig != null
                && overrideConfig.Environment == PbEnvironment.prod)
            {
                // The app is registered under prod's friendly name, and the existence check stops
                // a second InitializeApp with the same name, which Firebase rejects, when this
                // activity is created again.
                var appName = PbEnvironmentHelper.ToFriendly(PbEnvironment.prod);

                if (!IsFirebaseAppInitialised(appName))
                {
                    FirebaseOptions options = new FirebaseOptions.Builder()
                        .SetApplicationId(Resources.GetString(Resource.String.google_app_id))
                        .SetApiKey(Resources.GetString(Resource.String.google_api_key))
                        .SetDatabaseUrl(Resources.GetString(Resource.String.firebase_database_url))
                        .SetGcmSenderId(Resources.GetString(Resource.String.gcm_defaultSenderId))
                        .SetStorageBucket(Resources.GetString(Resource.String.google_storage_bucket))
                        .SetProjectId(Resources.GetString(Resource.String.project_id))
                        .Build();

                    FirebaseApp.InitializeApp(this, options, appName);
                }
                
                // Collection is only ever switched on here. When crash reporting is disabled, the
                // existing Crashlytics setting is left unchanged.
                if (overrideConfig.CrashReportingEnabled)
                    FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(true);
            }
            else
            {
                if (Environment.Default.CrashReportingEnabled)
                {
                    FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(true);
                }
            }
        }
        
        
        /// <summary>
        /// Scans the apps registered for this context and compares names with case-sensitive string
        /// equality.
        /// </summary>
        bool IsFirebaseAppInitialised(string appName)
        {
            foreach (var a in FirebaseApp.GetApps(this))
            {
                if (a.Name.Equals(appName))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
