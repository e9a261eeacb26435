/*
 * Shows the list of diary conflicts for an availability. It puts the view model's page title into
 * the action bar and then inflates the layout through the base fragment.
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
    [Register("dranono.droid.views.diary.AvailabilityDiaryConflictsView")]
    public class AvailabilityDiaryConflictsView : BaseFragment<AvailabilityDiaryConflictsViewModel>
    {
        protected override int FragmentId => Resource.Layout.availability_diary_conflicts_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            if (((AppCompatActivity)ParentActivity).SupportActionBar != null)
            {
                // The title is replaced only when the action bar is present and already shows a
                // title. Otherwise the bar is left as it is.
                if (((AppCompatActivity)ParentActivity).SupportActionBar?.Title != null)
                    ((AppCompatActivity)ParentActivity).SupportActionBar.Title = ViewModel.PageTitle;
            }
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
