/*
 * Shows feedback details and styles two phrases inside the layout's existing text. After the base
 * class creates the view, it sets the title. It then turns the TopTipsLink phrase into a link that
 * runs ShowTopTipsCommand in the primary CTA color, and underlines the SellerToolText phrase. Each
 * helper first re-sets its text view's text as Spannable so spans can be applied.
 */
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Feedback
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Register("dranono.droid.views.feedback.FeedbackDetailsView")]
    public class FeedbackDetailsView : BaseFragment<FeedbackDetailsViewModel>
    {
        /// <summary>
        /// Phrases handed to the span helpers to pick out which part of each text to style.
        /// </summary>
        private const string TopTipsLink = "read these top tips";
        private const string SellerToolText = "add a seller tool";

        protected override int FragmentId => Resource.Layout.feedback_details_fragment;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle(ViewModel.PageTitle);
            SetupToolTipsText(rootView.FindViewById<TextView>(Resource.Id.detail_container));
            SetupSellerToolText(rootView.FindViewById<TextView>(Resource.Id.feedbackDetail_sellerToolUrl));
            return rootView;
        }

        private void SetupToolTipsText(TextView textView)
        {
            // BufferType.Spannable makes TextFormatted a SpannableString, which the pattern check
            // below needs before any span can be added.
            textView.SetText(textView.Text, TextView.BufferType.Spannable);
            // Tapping anywhere on the text view also runs ShowTopTipsCommand, not only a tap on
            // the link phrase.
            textView.Click += (sender, e) => ViewModel.ShowTopTipsCommand.Execute();

            if (textView.TextFormatted is Android.Text.SpannableString spannableText)
            {
                spannableText.MakeClickableText(TopTipsLink, ViewModel.ShowTopTipsCommand, GetColorFromResource(Resource.Color.primary_cta));
                // Clickable spans receive touches only with LinkMovementMethod set.
                textView.MovementMethod = LinkMovementMethod.Instance;
            }
        }

        private void SetupSellerToolText(TextView textView)
        {
            textView.SetText(textView.Text, TextView.BufferType.Spannable);
            if (textView.TextFormatted is Android.Text.SpannableString spannableText)
            {
                // The phrase is only underlined here, with no click handling attached.
                spannableText.MakeTextUnderline(SellerToolText);
            }
        }
    }
}
