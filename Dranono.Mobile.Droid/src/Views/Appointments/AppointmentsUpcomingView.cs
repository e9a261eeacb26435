/*
 * Shows the Upcoming tab, index 0, of the appointments tab layout hosted by AppointmentsListView.
 * Creating the view registers this fragment as the listener of a NestedScrollView and sets the
 * tab's badge text to empty. Each scroll that ends within 50 pixels of the bottom executes
 * LoadDataCommand.
 */
using Android.Runtime;
using AndroidX.Core.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxTabLayoutPresentation(
        TabLayoutResourceId = 2131297427,
        ViewPagerResourceId = 2131297531,
        Title = "Upcoming",
        FragmentHostViewType = typeof(AppointmentsListView))]
    [Register("dranono.droid.views.appointments.AppointmentsUpcomingView")]
    public class AppointmentsUpcomingView : BaseFragment<AppointmentsUpcomingViewModel>, NestedScrollView.IOnScrollChangeListener
    {
        protected override int FragmentId => Resource.Layout.appointments_upcoming_fragment;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
            Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            var scrollView = rootView.FindViewById<NestedScrollView>(2131297404);
            scrollView.SetOnScrollChangeListener(this);
            if (ParentFragment is AppointmentsListView parentFragment)
            {
                parentFragment.UpdateTab(0, "");
            }
            return rootView;
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            // Scrollable range is the content child's height minus the scroll view's own height.
            int height = v.GetChildAt(0).MeasuredHeight - v.MeasuredHeight;
            // E.g. a range of 1500 and scrollY 1460 leave 40, which is under 50, so more data is
            // requested. Content no taller than the viewport gives a range of 0 or less, so any
            // scroll requests data.
            if (height - scrollY < 50)
            {
                ViewModel.LoadDataCommand.Execute();
            }
        }
    }
}
