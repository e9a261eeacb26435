/*
 * Shows the address lookup screen in the main activity's fragment host, sets the view title from
 * the view model once the base view is built, and returns the search field id from the masking
 * hook.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    /// <summary>
    /// Positional form of the named arguments used by OffersListTabsView: host view model
    /// MainViewModel, content id nav_host_fragment, and adding to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.common.AddressLookupView")]
    public class AddressLookupView : BaseFragment<AddressLookupViewModel>
    {
        protected override int FragmentId => Resource.Layout.address_lookup_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            return view;
        }

        protected override int[] GetViewIdsForMasking()
        {
            return new int[] { Resource.Id.etSearch };
        }
    }
}
