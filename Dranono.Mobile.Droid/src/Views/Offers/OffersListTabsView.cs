/*
 * Hosts the offers tab strip that both offers fragments name as their FragmentHostViewType, and
 * keeps the selected tab in step with the view model's SelectedTabIndex. OnViewCreated asks the
 * view model to show the initial tab view models. The TabSelected handler writes the user's choice
 * back, and OnResume pushes the stored index to the tab layout. The _isActive flag, true only
 * between OnResume and OnPause, decides whether tab changes reach the view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Offers
{
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(MainViewModel),
        FragmentContentId = Resource.Id.nav_host_fragment,
        AddToBackStack = true)]
    [Register("dranono.droid.views.offers.OffersListTabsView")]
    public class OffersListTabsView : BaseFragment<OffersListTabsViewModel>
    {
        private TabLayout _tabLayout;
        /// <summary>
        /// Stays false until OnResume has synced the tabs, so earlier selections, such as the first
        /// tab being selected when tabs are added, do not overwrite the stored index.
        /// </summary>
        private bool _isActive;

        protected override int FragmentId => Resource.Layout.offers_list_tabs_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tablayout);
            _tabLayout.TabSelected += TabLayout_TabSelected;

            return view;
        }
        
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A null bundle means a fresh creation; when the fragment is recreated from saved
            // state, the command is not run again.
            if (savedInstanceState == null)
            {
                ViewModel.ShowInitialViewModelsCommand.Execute();
            }
        }

        private void TabLayout_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            // The view model is cast to NativeTabViewModel here and in OnResume, so
            // OffersListTabsViewModel must convert to it or the cast throws InvalidCastException.
            if(_isActive)
                ((NativeTabViewModel) ViewModel).SelectedTabIndex = e.Tab.Position;
        }

        public override void OnResume()
        {
            base.OnResume();

            // For example, if the stored index is 1 while the layout shows tab 0, tab 1 is
            // selected. The TabSelected event this raises is ignored because _isActive is only set
            // afterwards.
            if (((NativeTabViewModel) ViewModel).SelectedTabIndex != _tabLayout.SelectedTabPosition)
            {
                var tab = _tabLayout.GetTabAt(((NativeTabViewModel) ViewModel).SelectedTabIndex);
                _tabLayout.SelectTab(tab);
            }

            _isActive = true;
        }

        public override void OnPause()
        {
            base.OnPause();

            _isActive = false;
        }
    }
}
