/*
 * Shows the forgotten-password screen as a fragment inside the main view model's presentation. It
 * is built from the forgotten_password layout, titled from its view model, and supplies one view
 * id to the base fragment's masking list.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Account
{
    [MvxFragmentPresentation(typeof(MainViewModel), 2131296570, true)]
    [Register ("dranono.droid.views.Account.ForgottenPasswordView")]
    public class ForgottenPasswordView : BaseFragment<ForgottenPasswordViewModel>
    {
        protected override int FragmentId => Resource.Layout.forgotten_password;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            return view;
        }

        /// <summary>
        /// Replaces the base fragment's list of ids for masking; on this screen the list holds only
        /// the contact text field.
        /// </summary>
        protected override int[] GetViewIdsForMasking()
        {
            return new[] { Resource.Id.ForgottenPassword_txt_contact };
        }
    }
}
