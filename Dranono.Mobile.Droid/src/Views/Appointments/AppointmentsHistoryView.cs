/*
 * Shows the History tab of the appointments tab layout hosted by AppointmentsListView. When the
 * user scrolls near the bottom, it asks its view model for more data. Creating the view registers
 * this fragment as the scroll listener of a NestedScrollView in the layout. It also sets the badge
 * text of tab index 2 in the host to an empty string.
 */
using Android.Runtime;
using AndroidX.Core.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using View = Android.Views.View;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxTabLayoutPresentation(
        TabLayoutResourceId = 2131297427,
        ViewPagerResourceId = 2131297531,
        Title = "History",
        FragmentHostViewType = typeof(AppointmentsListView))]
    [Register("dranono.droid.views.appointments.AppointmentHistoryView")]
    public class AppointmentsHistoryView : BaseFragment<AppointmentsHistoryViewModel>, NestedScrollView.IOnScrollChangeListener
    {
        protected override int FragmentId => Resource.Layout.appointments_history_fragment;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            rootView.FindViewById<NestedScrollView>(2131297402).SetOnScrollChangeListener(this);
            if (ParentFragment is AppointmentsListView parentFragment)
            {
                parentFragment.UpdateTab(2, "");
            }
            return rootView;
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            // Scrollable range is the content child's height minus the viewport height, e.g. 2000
            // - 800 = 1200.
            int height = v.GetChildAt(0).MeasuredHeight - v.MeasuredHeight;
            // Loads once less than 50 pixels of scroll remain, e.g. scrollY 1160 leaves 40. Every
            // scroll event inside that band runs the command again.
            if (height - scrollY < 50)
            {
                ViewModel.LoadDataCommand.Execute();
            }
        }
    }
}
