/*
 * Shows the offers list in a RecyclerView inside the offers tab host, and asks the view model for
 * more offers when the user scrolls to the last row. OnCreateView finds the list once the base
 * view is built and hooks its scroll event. The handler compares the last visible position with
 * the size of ViewModel.Offers and runs LoadMoreDataCommand when they match.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Plugin.Visibility;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Offers.Fragments
{
    [MvxTabLayoutPresentation(
        TabLayoutResourceId = Resource.Id.tablayout, 
        ViewPagerResourceId = Resource.Id.viewpager, 
        Title = "Offers I've made",
        FragmentHostViewType = typeof(OffersListTabsView))]
    [Register("dranono.droid.views.offers.fragments.OffersMadeFragment")]
    public class OffersMadeFragment : BaseFragment<OffersMadeViewModel>
    {
        private MvvmCross.DroidX.RecyclerView.MvxRecyclerView _recyclerView;
        protected override int FragmentId => Resource.Layout.offers_made_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _recyclerView = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.offers_made_list);
            _recyclerView.ScrollChange += RecyclerView_ScrollChange;

            return view;
        }

        private void RecyclerView_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            // Only a LinearLayoutManager or a subclass of it gives a position here; with any other
            // layout manager, scrolling does nothing.
            var m = _recyclerView.GetLayoutManager() as LinearLayoutManager;

            if (m != null)
            {
                // With 20 offers, having position 19 in view triggers a load. With no offers,
                // Count - 1 is -1, which equals the value LinearLayoutManager returns when nothing
                // is visible. The check runs on every scroll event, so the command can run again
                // while the last row stays in view.
                if (m.FindLastVisibleItemPosition() == ViewModel.Offers.Count - 1)
                {
                    ViewModel.LoadMoreDataCommand.Execute();
                }
            }
        }
    }
}
