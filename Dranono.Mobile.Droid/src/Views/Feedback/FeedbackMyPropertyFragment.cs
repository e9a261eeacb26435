/*
 * Shows the "My property" tab of the feedback tab layout, with a recycler list inside a
 * NestedScrollView. Scrolling within 50 pixels of the bottom runs LoadMoreDataCommand. When the
 * view model sets ScrollToItemIndex to any value other than -1, the fragment waits briefly on the
 * main thread. It then sets the outer scroll view's position so that item's row is brought to the
 * top.
 */
using Android.Runtime;
using AndroidX.Core.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using System.ComponentModel;
using Xamarin.Essentials;

namespace Dranono.Mobile.Droid.Views.Feedback
{
    [MvxTabLayoutPresentation(
        FragmentHostViewType = typeof(FeedbackListView),
        TabLayoutResourceId = 2131297428,
        ViewPagerResourceId = 2131297532,
    Title = "My property")]
    [Register("dranono.droid.views.offers.fragments.FeedbackMyPropertyFragment")]
    public class FeedbackMyPropertyFragment : BaseFragment<FeedbackMyPropertyViewModel>, NestedScrollView.IOnScrollChangeListener
    {
        /// <summary>
        /// Outer scroller. ScrollToItem sets its ScrollY directly because the list sits inside it.
        /// </summary>
        private NestedScrollView _nestedScrollView;
        private MvxRecyclerView _xrv_feedbackMyPropertyList;

        protected override int FragmentId => Resource.Layout.feedback_myproperty_fragment;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
            Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            _nestedScrollView = rootView.FindViewById<NestedScrollView>(2131297405);
            _nestedScrollView.SetOnScrollChangeListener(this);
            _xrv_feedbackMyPropertyList = rootView.FindViewById<MvxRecyclerView>(Resource.Id.feedbackMyPropertyList);

            // Subscribed when the view is created so the fragment can react to ScrollToItemIndex
            // changes.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            return rootView;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The value -1 is treated as no item to scroll to.
            if (e.PropertyName == nameof(ViewModel.ScrollToItemIndex) && ViewModel.ScrollToItemIndex != -1)
            {
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    // Defers the scroll by 50 ms so layout can run before ScrollToItem looks up
                    // the row view.
                    await System.Threading.Tasks.Task.Delay(50);
                    ScrollToItem();
                });
            }
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            // Same 50-pixel near-bottom test as the appointment tabs: the content height minus the
            // viewport height gives the scrollable range.
            int height = v.GetChildAt(0).MeasuredHeight - v.MeasuredHeight;
            if (height - scrollY < 50)
            {
                ViewModel?.LoadMoreDataCommand.Execute();
            }
        }

        private void ScrollToItem()
        {
            var adapter = _xrv_feedbackMyPropertyList.Adapter as MvxRecyclerAdapter;
            if (adapter == null)
            {
                return;
            }

            // Indices past the adapter's item count are skipped. A null row view also leaves the
            // scroll position unchanged.
            if (adapter.ItemCount > ViewModel.ScrollToItemIndex)
            {
                var selectedView = _xrv_feedbackMyPropertyList.GetLayoutManager().FindViewByPosition(ViewModel.ScrollToItemIndex);
                if (selectedView != null)
                {
                    // The item's offset in the scroll content is the recycler's top plus the row's
                    // top, e.g. 300 + 450 = 750 becomes ScrollY.
                    var position = _xrv_feedbackMyPropertyList.Top + selectedView.Top;
                    _nestedScrollView.ScrollY = position;
                }
            }
        }
    }
}
