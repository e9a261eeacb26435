/*
 * Shows the forgotten-password confirmation screen as a fragment inside the main view model's
 * presentation, built from the forgotten_password_confirmation layout and titled from its view
 * model.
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
    [Register ("dranono.droid.views.Account.ForgottenPasswordConfirmationView")]
    public class ForgottenPasswordConfirmationView : BaseFragment<ForgottenPasswordConfirmationViewModel>
    {
        protected override int FragmentId => Resource.Layout.forgotten_password_confirmation;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The title is read from the view model, so ViewModel must already be set once the
            // base OnCreateView has returned.
            SetViewTitle(ViewModel.PageTitle);

            return view;
        }
    }
}
