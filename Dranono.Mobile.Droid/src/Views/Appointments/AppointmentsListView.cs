/*
 * Fragment in the main activity's container that shows appointment lists as tabs over a view pager
 * and keeps the selected tab in step with the view model. Tab selections are written to the view
 * model only while the fragment is resumed. On resume, the view model's index is pushed back onto
 * the tab layout. UpdateTab swaps a tab's view for a title-and-counter view to show a badge.
 */
using Android.Runtime;
using Android.Views;

using AndroidX.ViewPager.Widget;

using Google.Android.Material.Tabs;

using MvvmCross.Platforms.Android.Presenters.Attributes;

using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.Utils;
using Dranono.Mobile.Droid.Views.Common;


namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxFragmentPresentation(
            ActivityHostViewModelType = typeof(MainViewModel),
            FragmentContentId = Resource.Id.frameFragmentContainer,
            AddToBackStack = true)]
    [Register("dranono.droid.views.appointments.AppointmentsListView")]
    public class AppointmentsListView : BaseFragment<AppointmentsListViewModel>
    {
        protected  override int FragmentId => Resource.Layout.View_Appointments_List;
        /// <summary>
        /// True only between OnResume and OnPause; it gates writes from tab selection into the view
        /// model.
        /// </summary>
        private bool _isActive;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            TabLayoutElement = view.FindViewById<TabLayout>(Resource.Id.TabChooser);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.ViewPagerElement);
            // Keeps two pages on each side of the current one alive, so with three tabs no page is
            // torn down when switching.
            viewPager.OffscreenPageLimit = 2;
            TabLayoutElement.TabSelected += TabLayout_TabSelected;

            return view;
        }

        public override void OnViewCreated(View view, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Initial child view models are shown only on a fresh creation; on a restore from
            // saved state this step is skipped.
            if (savedInstanceState == null)
            {
                ViewModel.ShowInitialViewModelsCommand.Execute();
            }
        }

        private void TabLayout_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            if (!_isActive)
                return;

            ViewModel.SelectedTabIndex = e.Tab.Position;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Selects a tab only when the positions differ, for example view model 1 and tab 0.
            // Because _isActive is still false at this point, the TabSelected event raised by this
            // selection does not write back to the view model.
            if (ViewModel.SelectedTabIndex != TabLayoutElement.SelectedTabPosition)
            {
                var tabToSelect = TabLayoutElement.GetTabAt(ViewModel.SelectedTabIndex);
                TabLayoutElement.SelectTab(tabToSelect);
            }

            _isActive = true;
        }

        public override void OnPause()
        {
            base.OnPause();
            _isActive = false;
        }

        /// <summary>
        /// Returns quietly when the tab layout is not created yet or the index has no tab.
        /// Otherwise it builds a fresh counter view titled with the tab's text.
        /// </summary>
        public void UpdateTab(int index, string badgeCount)
        {
            if (TabLayoutElement == null)
                return;

            var tab = TabLayoutElement.GetTabAt(index);
            if (tab == null)
                return;

            // Any earlier custom view is cleared first.
            if (tab.CustomView != null)
                tab.SetCustomView((View)null);

            // A new counter view is created with the application context on every call.
            var tabItemView = new TabItemWithCounter(global::Android.App.Application.Context);
            tabItemView.Title = tab.Text;
            tabItemView.Counter = badgeCount;
            tab.SetCustomView(tabItemView);
        }

        public TabLayout TabLayoutElement { get; set; }
    }
}
