/*
 * Shows the add address registration step in the main fragment host, sets its title from the view
 * model, and sets the shared progress bar.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Registration.ViewModels;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.registration.RegistrationAddAddressView")]
    public class RegistrationAddAddressView : BaseFragment<RegistrationAddAddressViewModel>
    {
        protected override int FragmentId => Resource.Layout.registration_add_address_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            var progressBarView = view.FindViewById<PurpleProgressBarView>(2131296465);
            // Passes 3 and 3, while the registration screen passes 1 and 3 and the create password
            // screen 2 and 3, so this screen gives the highest first value of the three.
            progressBarView.SetProgressBarState(3, 3);

            return view;
        }
    }
}
