/*
 * Lists the user's availability entries in the main activity's content host. It sets the
 * action-bar title from the view model and shows the help entry point only while the screen is
 * active.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Diary.ViewModels;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Diary
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.diary.AvailabilityListView")]
    public class AvailabilityListView : BaseFragment<AvailabilityListViewModel>
    {
        protected override int FragmentId => Resource.Layout.availability_list_view;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            if (((AppCompatActivity)ParentActivity).SupportActionBar != null)
            {
                // The title is replaced only when the bar exists and already shows a title.
                if(((AppCompatActivity)ParentActivity).SupportActionBar?.Title != null)
                    ((AppCompatActivity)ParentActivity).SupportActionBar.Title = ViewModel.PageTitle;
            }
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();
            
            // Help is registered again on every resume with the view model's help command and the
            // page title. This means it comes back after returning from another screen.
            ShowHelp(ViewModel.NavigateToHelpCommand, ViewModel.PageTitle);
        }

        public override void OnStop()
        {
            base.OnStop();
            
            // This pairs with ShowHelp in OnResume, so the help entry point is removed once the
            // fragment is no longer visible.
            HideHelp();
        }
    }
}
