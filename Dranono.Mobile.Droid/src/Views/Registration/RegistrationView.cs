/*
 * Shows the first registration step: sets the title, turns the agreement string resource into
 * styled text with tappable terms of use and privacy policy labels, and sets the progress bar. The
 * labels run the view model's ShowTermsOfUseCommand and ShowPrivacyPolicyCommand through the
 * MakeClickableText extension. The email and both password fields are returned from the masking
 * hook.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Text;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Registration.ViewModels;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.registration.RegistrationView")]
    public class RegistrationView : BaseFragment<RegistrationViewModel>
    {
        /// <summary>
        /// Passed to MakeClickableText with the span built from registration_agreement and no start
        /// or end position, only this text.
        /// </summary>
        private const string TermsOfUseText = "TERMS OF USE";
        private const string PrivacyPolicyText = "PRIVACY POLICY";

        protected override int FragmentId => Resource.Layout.registration_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            // Legacy mode parses the resource's HTML markup into styled spans.
            ISpanned html = HtmlCompat.FromHtml(Resources.GetString(Resource.String.registration_agreement), HtmlCompat.FromHtmlModeLegacy);
            var textView = view.FindViewById<TextView>(Resource.Id.tvAgreement);
            // The Spannable buffer type makes TextView keep a spannable copy of the text, so
            // TextFormatted below returns text that spans can still be added to.
            textView.SetText(html, TextView.BufferType.Spannable);

            // If the stored text is not a SpannableString, no labels become links and the movement
            // method is left unset.
            var span = textView.TextFormatted as SpannableString;
            if (span != null)
            {
                span.MakeClickableText(TermsOfUseText, ViewModel.ShowTermsOfUseCommand, GetColorFromResource(Resource.Color.redspot_text_link_purple));
                span.MakeClickableText(PrivacyPolicyText, ViewModel.ShowPrivacyPolicyCommand, GetColorFromResource(Resource.Color.redspot_text_link_purple));

                // Without LinkMovementMethod, a TextView does not send taps to the clickable spans
                // in its text.
                textView.MovementMethod = LinkMovementMethod.Instance;
            }

            var progressBarView = view.FindViewById<PurpleProgressBarView>(Resource.Id.purpleProgressBarView);
            // Passes 1 and 3, the lowest first value among the three registration screens that set
            // the progress bar.
            progressBarView.SetProgressBarState(1, 3);

            return view;
        }

        protected override int[] GetViewIdsForMasking()
        {
            return new int[] { Resource.Id.etEmailAddress, Resource.Id.etPassword, Resource.Id.etConfirmPassword};
        }
    }
}
