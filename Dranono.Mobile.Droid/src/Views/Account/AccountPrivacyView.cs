/*
 * Shows the privacy settings screen as a fragment inside the main view model's presentation. It is
 * built from the account_privacy layout and has a fixed title.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Account
{
    [MvxFragmentPresentation(typeof(MainViewModel), 2131296570, true)]
    [Register ("dranono.droid.views.account.AccountPrivacyView")]
    public class AccountPrivacyView : BaseFragment<AccountPrivacyViewModel>
    {
        protected override int FragmentId => Resource.Layout.account_privacy;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The title is set after the base view has been created, and it comes from a fixed
            // string rather than from the view model.
            SetViewTitle("Privacy Settings");
            
            return view;
        }        
    }
}
