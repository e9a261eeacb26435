/*
 * Shows the registration confirmation screen in the main activity's fragment host and sets the
 * title from the view model's PageTitle once the base fragment has built the view. It sets no
 * progress bar state and returns no masking ids.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Registration.ViewModels;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.registration.RegistrationConfirmationView")]
    public class RegistrationConfirmationView : BaseFragment<RegistrationConfirmationViewModel>
    {
        protected override int FragmentId => Resource.Layout.registration_confirmation_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            return view;
        }
    }
}
