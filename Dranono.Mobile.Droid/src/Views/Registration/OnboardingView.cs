/*
 * Shows the onboarding screen full screen: the action bar is hidden and immersive mode is on while
 * the fragment is resumed, and both are restored on pause. The fragment also implements
 * MvvmCross's presentation override, so a navigation request can ask for the screen to be shown
 * without being added to the back stack. All other requests use the presentation declared on the
 * class.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Eula.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels.Registration;
using Dranono.Mobile.Core.Seller.ViewModels.Enums;
using Dranono.Mobile.Droid.Controls.Registration;
using Dranono.Mobile.Droid.Customs;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;
using Xamarin.Essentials;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.infrastructure.OnboardingView")]
    public class OnboardingView : BaseFragment<OnboardingViewModel>, IMvxOverridePresentationAttribute
    {
        protected override int FragmentId => Resource.Layout.onboarding_view;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The title is set before the layout is inflated. It is still hidden while resumed,
            // because OnResume hides the action bar.
            SetViewTitle(ViewModel.PageTitle);

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();

            HideActionBar();
            // Full-screen mode is applied on every resume and undone in OnPause, so the screen
            // shown next gets its action bar and system bars back.
            SetImmersiveMode(true);
        }

        public override void OnPause()
        {
            base.OnPause();

            ShowActionBar();
            SetImmersiveMode(false);
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The key is checked before the indexer is used, so a request without "NavigationMode"
            // does not throw.
            if (request.PresentationValues != null && request.PresentationValues.ContainsKey("NavigationMode") && request.PresentationValues["NavigationMode"] == "NoAddToBackStack")
            {
                // This uses the same host and container as the class attribute but with
                // AddToBackStack false, so pressing back skips this screen.
                return new MvxFragmentPresentationAttribute()
                {
                    AddToBackStack = false,
                    ActivityHostViewModelType = typeof(MainViewModel),
                    FragmentContentId = Resource.Id.nav_host_fragment
                };
            }

           // Returning null keeps the presentation declared by the class attribute, which adds the
           // fragment to the back stack.
           return null;
        }
    }
}
