/*
 * Shows the user's property offers in a NestedScrollView and loads more data as the scroll nears
 * the bottom. The fragment is itself the scroll listener, registered in OnCreateView after the
 * base view exists. OnScrollChange runs LoadMoreDataCommand when less than 50 pixels of content
 * remain below the viewport.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Offers.Fragments
{
    [MvxTabLayoutPresentation(
        TabLayoutResourceId = Resource.Id.tablayout,
        ViewPagerResourceId = Resource.Id.viewpager,
        Title = "My property",
        FragmentHostViewType = typeof(OffersListTabsView))]
    [Register("dranono.droid.views.offers.fragments.OffersMyPropertyFragment")]
    public class OffersMyPropertyFragment : BaseFragment<OffersMyPropertyViewModel>, AndroidX.Core.Widget.NestedScrollView.IOnScrollChangeListener
    {
        protected override int FragmentId => Resource.Layout.offers_my_property_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var holder = view.FindViewById<NestedScrollView>(Resource.Id.scroll_view);
            holder.SetOnScrollChangeListener(this);

            return view;
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            // The distance left to scroll is the content height minus the viewport height minus
            // scrollY, in pixels. For example, content 2000, viewport 800 and scrollY 1160 give
            // 40, which is under 50, so it loads. Content shorter than the viewport gives a
            // negative distance, so any scroll event loads. NestedScrollView holds a single direct
            // child, which is why child 0 is the content.
            if (v.GetChildAt(0).MeasuredHeight - v.MeasuredHeight - scrollY < 50)
            {
                ViewModel?.LoadMoreDataCommand.Execute();
            }
        }
    }
}
