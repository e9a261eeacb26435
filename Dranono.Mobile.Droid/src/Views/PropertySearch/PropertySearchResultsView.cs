/*
 * Shows property search results in a recycler list that asks the view model for more items as the
 * user scrolls toward the end. The endless scroll listener shares the list's LinearLayoutManager
 * and raises LoadMoreEvent. That event starts LoadMoreAsync on the thread pool without waiting for
 * it. A change to SortSettingMessage resets the listener, and any toolbar menu item takes the user
 * back to the search filters.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Droid.Utils;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.PropertySearch
{
    [MvxFragmentPresentation(typeof(MainViewModel), 2131296570, true)]
    [Register ("dranono.droid.views.account.PropertySearchResultsView")]
    public class PropertySearchResultsView : BaseFragment<PropertySearchResultsViewModel>
    {
        /// <summary>
        /// Created only when the recycler view is found, and reset whenever the sort message
        /// changes.
        /// </summary>
        private EndlessRecyclerOnScrollListener _endlessRecyclerOnScrollListener;

        protected override int FragmentId => Resource.Layout.property_search_results;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            _toolbar.InflateMenu(Resource.Menu.search_results_menu);
            _toolbar.MenuItemClick += Toolbar_MenuItemClick;

            HasOptionsMenu = true;

            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.search_list_view);

            if (recyclerView != null)
            {
                recyclerView.HasFixedSize = true;  // For performance

                var layoutManager = new LinearLayoutManager(Activity);
                // The listener is given the same layout manager that is set on the list a few
                // lines below.
                _endlessRecyclerOnScrollListener = new EndlessRecyclerOnScrollListener(layoutManager);
                _endlessRecyclerOnScrollListener.LoadMoreEvent += OnScrollListener_LoadMoreEvent;
              
                //binds a listener to the scroll
                recyclerView.AddOnScrollListener(_endlessRecyclerOnScrollListener);
              
                //sets the layout
                recyclerView.SetLayoutManager(layoutManager);
            }

            ViewModel.PropertyChanged +=ViewModel_PropertyChanged;

            return view;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SortSettingMessage changes reach the listener; all other property changes are
            // ignored.
            if (e.PropertyName.Equals(nameof(ViewModel.SortSettingMessage),StringComparison.Ordinal))
            {
                _endlessRecyclerOnScrollListener.Reset();
            }
        }

        void OnScrollListener_LoadMoreEvent(object sender, EventArgs e)
        {
            // LoadMoreAsync runs off the UI thread and its task is not awaited, so this handler
            // returns at once.
            Task.Run(()=> ViewModel.LoadMoreAsync());
        }

        void Toolbar_MenuItemClick(object sender, AndroidX.AppCompat.Widget.Toolbar.MenuItemClickEventArgs e)
        {
            // The clicked item is not checked, so every toolbar menu item goes back to the search
            // filters.
            ViewModel.BackToSearchFiltersCommand.Execute();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.search_results_menu, menu);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Detaches the handler added in OnCreateView, so the toolbar no longer calls into this
            // view.
            _toolbar.MenuItemClick -= Toolbar_MenuItemClick;
        }

    }
}
