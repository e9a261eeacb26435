/*
 * Pass-through activity that takes an incoming intent, forwards it to the right activity and
 * finishes at once.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Droid
{
    [Activity(Label = "IntentHandler", Name = "com.dranono.app.IntentHandlerActivity", Theme = "@style/Theme.Splash")]
    public class IntentHandlerActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // With a data URI and an initialised app, MainView gets the URI and is brought to the
            // front. With a URI but no initialised app, the splash screen gets the URI so startup
            // runs first. Without a URI, the splash screen starts plainly.
            var intent = Intent?.Data != null
                // Scenario: App is closed, loading deep link, then it goes to LandingPage/LandingPageTabbed
                ? AppGlobals.IsInitialised
                    ? new Intent(Intent.ActionView, Intent.Data, ApplicationContext, typeof(Views.Common.MainView)).AddFlags(ActivityFlags.ReorderToFront)
                    : new Intent(Intent.ActionView, Intent.Data, ApplicationContext, typeof(SplashScreen))
                : new Intent(ApplicationContext, typeof(SplashScreen));
            StartActivity(intent);

            // Finishing right after the start keeps this activity off the back stack.
            Finish();
        }
    }
}
