/*
 * Shows the screen for entering feedback in MainViewModel's content frame, added to the back
 * stack. After the base class creates the view, the title is set from the view model's PageTitle.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Feedback
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Register("dranono.droid.views.feedback.LeaveFeedbackEntryView")]
    public class LeaveFeedbackEntryView : BaseFragment<LeaveFeedbackEntryViewModel>
    {
        protected override int FragmentId => Resource.Layout.feedback_enter_fragment;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle(ViewModel.PageTitle);
            return rootView;
        }
    }
}
