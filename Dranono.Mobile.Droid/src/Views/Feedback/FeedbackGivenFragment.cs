using Android.Runtime;
using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Feedback
{
    [MvxTabLayoutPresentation(
        FragmentHostViewType = typeof(FeedbackListView),
        Title = "Feedback I've given",
        TabLayoutResourceId = 2131297428,
        ViewPagerResourceId = 2131297532)]
    [Register("dranono.droid.views.offers.fragments.FeedbackGivenFragment")]
    public class FeedbackGivenFragment : BaseFragment<FeedbackGivenViewModel>, View.IOnScrollChangeListener
    {
        /// <summary>
        /// Kept from OnCreateView so IsUserAtBottom can query its layout manager on every scroll.
        /// </summary>
        private MvxRecyclerView _recyclerView;

        protected override int FragmentId => Dranono.Mobile.Droid.Resource.Layout.feedback_given_fragment;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater,
            Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            _recyclerView = rootView.FindViewById<MvxRecyclerView>(2131297577);
            _recyclerView.SetOnScrollChangeListener(this);
            return rootView;
        }

        public void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            if (IsUserAtBottom())
            {
                // The null-conditional skips loading when no view model is attached.
                ViewModel?.LoadMoreDataCommand.Execute();
            }
        }

        private bool IsUserAtBottom()
        {
            if (_recyclerView.GetLayoutManager().ItemCount < 0)
            {
                return true;
            }

            // The cast requires the recycler to use a LinearLayoutManager.
            var layoutManager = (AndroidX.RecyclerView.Widget.LinearLayoutManager)_recyclerView.GetLayoutManager();
            var totalItemCount = layoutManager.ItemCount;
            // Bottom means the last visible position is the final index, e.g. 10 items with last
            // visible position 9 gives 9 + 1 == 10.
            return layoutManager.FindLastVisibleItemPosition() + 1 == totalItemCount;
        }
    }
}
