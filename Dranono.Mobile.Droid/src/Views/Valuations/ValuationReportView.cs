/*
 * Shows the valuation report screen in MainViewModel's content frame. It sets the title from the
 * view model and fills the intro text view from an HTML string resource. GetViewIdsForMasking
 * hands the base class the back arrow and speak-to-valuer view ids.
 */
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Text;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Valuations.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Valuations
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Register("dranono.droid.views.valuations.ValuationReportView")]
    public class ValuationReportView : BaseFragment<ValuationReportViewModel>
    {
        protected override int FragmentId => Resource.Layout.valuation_report_fragment;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
            Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            // Legacy mode parses the HTML resource into styled spans. Passing Spannable below
            // stores them in a spannable buffer.
            ISpanned fromHtml = HtmlCompat.FromHtml(Resources.GetString(Resource.String.fragment_valuations_report_intro_text), HtmlCompat.FromHtmlModeLegacy);
            rootView.FindViewById<TextView>(Resource.Id.fragmentValuations_reportIntro)
                .SetText(fromHtml, TextView.BufferType.Spannable);

            return rootView;
        }

        /// <summary>
        /// Overrides the base list of view ids to mask, returning these two.
        /// </summary>
        protected override int[] GetViewIdsForMasking()
        {
            return new[] {
                Resource.Id.button_header_back_arrow,
                Resource.Id.valuations_speakToValuer
            };
        }
    }
}
