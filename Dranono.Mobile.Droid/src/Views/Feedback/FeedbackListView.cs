/*
 * Hosts the feedback tab layout and keeps the selected tab in step with the view model's
 * SelectedTabIndex. On a fresh creation it runs ShowInitialViewModelsCommand, and a restored state
 * skips that. Tab selections are written back to the view model only while the fragment is
 * resumed. OnResume reselects the stored tab before turning that write-back on.
 */
using Android.Runtime;
using Android.Views;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using static Google.Android.Material.Tabs.TabLayout;

namespace Dranono.Mobile.Droid.Views.Feedback
{
    [MvxFragmentPresentation(ActivityHostViewModelType = typeof(MainViewModel), FragmentContentId = Resource.Id.content_frame, AddToBackStack = true)]
    [Register("dranono.droid.views.feedback.FeedbackListView")]
    public class FeedbackListView : BaseFragment<FeedbackListViewModel>
    {
        private TabLayout _tabLayout;
        /// <summary>
        /// True between OnResume and OnPause, and it gates writes from tab events into the view
        /// model.
        /// </summary>
        private bool _isActive;

        protected override int FragmentId => Resource.Layout.feedback_list_fragment;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle(ViewModel.PageTitle);

            _tabLayout = rootView.FindViewById<TabLayout>(2131297428);
            _tabLayout.TabSelected += TabLayout_TabSelected;

            return rootView;
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A null bundle means first creation rather than a restore, so the initial view models
            // are shown once.
            if (savedInstanceState == null)
            {
                ViewModel.ShowInitialViewModelsCommand.Execute();
            }
        }

        private void TabLayout_TabSelected(object sender, TabSelectedEventArgs e)
        {
            if (_isActive)
            {
                this.ViewModel.SelectedTabIndex = e.Tab.Position;
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Restores the stored tab. This runs before _isActive is set, so the resulting
            // TabSelected event does not write back.
            if (this.ViewModel.SelectedTabIndex != _tabLayout.SelectedTabPosition)
            {
                TabLayout.Tab tab = _tabLayout.GetTabAt(this.ViewModel.SelectedTabIndex);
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
