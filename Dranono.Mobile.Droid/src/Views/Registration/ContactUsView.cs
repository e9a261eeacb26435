/*
 * Shows the contact page and turns parts of three HTML string resources into tappable links that
 * run view model commands. OnCreateView lets the base class inflate the layout, then hands each of
 * three text views to its own setup method. Each method renders its resource in legacy HTML mode,
 * sets it as Spannable text and marks literal substrings from the constants as clickable in
 * purple.
 */
using Android.Runtime;
using Android.Text;
using Android.Widget;
using AndroidX.Core.Text;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.common.ContactUsView")]
    public class ContactUsView : BaseFragment<ContactUsViewModel>
    {
        /// <summary>
        /// Literal substrings looked up in the rendered resource text and turned into links, so any
        /// change to the wording of those strings needs a matching change here.
        /// </summary>
        const string FAQLink = "FAQs";
        const string SalesPhoneNumber = "0800 000 0001";
        const string LettingsPhoneNumber = "0800 000 0002";
        const string PostSalesPhoneNumber = "0100 000 0003";

        protected override int FragmentId => Resource.Layout.contactus_view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetupFAQText(view.FindViewById<TextView>(Resource.Id.tv_FAQ));
            SetupGeneralEnquiriesText(view.FindViewById<TextView>(Resource.Id.tv_enquiry));
            SetupPostSalesText(view.FindViewById<TextView>(Resource.Id.tv_post_sales));

            return view;
        }

        void SetupFAQText(TextView textView)
        {
            ISpanned styledText = HtmlCompat.FromHtml(Resources.GetString(Resource.String.contact_us_faqs_header), HtmlCompat.FromHtmlModeLegacy);
            textView.SetText(styledText, TextView.BufferType.Spannable);
            // Tapping anywhere on the FAQ text runs the same command as the FAQ link itself.
            textView.Click += (sender, e) => { ViewModel.ShowFAQCommand.Execute(); };

            // The Spannable buffer type lets this check find a mutable SpannableString.
            // LinkMovementMethod is required for the clickable spans to react to taps.
            if (textView.TextFormatted is SpannableString spannableString)
            {
                spannableString.MakeClickableText(FAQLink, ViewModel.ShowFAQCommand, GetColorFromResource(Resource.Color.purple));
                textView.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            }
        }

        void SetupGeneralEnquiriesText(TextView textView)
        {
            ISpanned styledText = HtmlCompat.FromHtml(Resources.GetString(Resource.String.contact_us_enquiries_information), HtmlCompat.FromHtmlModeLegacy);
            textView.SetText(styledText, TextView.BufferType.Spannable);

            if (textView.TextFormatted is SpannableString spannableString)
            {
                // Two numbers in one text, each tied to its own call command. No whole-view click
                // handler is attached here, unlike the FAQ text.
                spannableString.MakeClickableText(SalesPhoneNumber, ViewModel.SalesCallCommand, GetColorFromResource(Resource.Color.purple));
                spannableString.MakeClickableText(LettingsPhoneNumber, ViewModel.LettingsCallCommand, GetColorFromResource(Resource.Color.purple));
                textView.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            }
        }

        void SetupPostSalesText(TextView textView)
        {
            ISpanned styledText = HtmlCompat.FromHtml(Resources.GetString(Resource.String.contact_us_post_sales), HtmlCompat.FromHtmlModeLegacy);
            textView.SetText(styledText, TextView.BufferType.Spannable);

            if (textView.TextFormatted is SpannableString spannableString)
            {
                // The post-sales number runs PPSCallCommand, and this text also gets no whole-view
                // click handler.
                spannableString.MakeClickableText(PostSalesPhoneNumber, ViewModel.PPSCallCommand, GetColorFromResource(Resource.Color.purple));
                textView.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            }
        }
    }
}
