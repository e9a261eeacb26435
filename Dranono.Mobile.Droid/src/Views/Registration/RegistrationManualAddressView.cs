/*
 * Shows the manual address entry step in the main fragment host, sets its title from the view
 * model after the base view is built, and hands the three address field ids to the masking hook.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Registration.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.registration.RegistrationManualAddressView")]
    public class RegistrationManualAddressView : BaseFragment<RegistrationManualAddressViewModel>
    {
        protected override int FragmentId => Resource.Layout.registration_manual_address_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            
            SetViewTitle(ViewModel.PageTitle);
            
            return view;
        }

        /// <summary>
        /// Returns the first and second address lines and the town or city field; a new address
        /// field added to the layout only reaches the masking hook if its id is added here too.
        /// </summary>
        protected override int[] GetViewIdsForMasking()
        {
            return new int[] { Resource.Id.etAddress1, Resource.Id.etAddress2, Resource.Id.etTownCity };
        }
    }
}
