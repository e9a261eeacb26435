/*
 * Shows the Requests tab, index 1, of the appointments tab layout and keeps that tab's badge in
 * step with the view model's BadgeCount. Creating the view clears the badge with an empty string,
 * and OnResume then writes the current count. While the fragment is subscribed, BadgeCount changes
 * are pushed to the host AppointmentsListView. Scrolling near the end of the NestedScrollView runs
 * LoadDataCommand, as in the other appointment tabs.
 */
using Android.Runtime;
using AndroidX.Core.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using System;
using System.ComponentModel;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxTabLayoutPresentation(
        TabLayoutResourceId = 2131297427,
        ViewPagerResourceId = 2131297531,
        Title = "Requests",
        FragmentHostViewType = typeof(AppointmentsListView))]
    [Register("dranono.droid.views.appointments.AppointmentsRequestsView")]
    public class AppointmentsRequestsView : BaseFragment<AppointmentsRequestsViewModel>, NestedScrollView.IOnScrollChangeListener
    {
        protected override int FragmentId => Resource.Layout.appointments_requests_fragment;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
            Android.OS.Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            var scrollView = rootView.FindViewById<NestedScrollView>(2131297403);
            scrollView.SetOnScrollChangeListener(this);
            (ParentFragment as AppointmentsListView).UpdateTab(1, "");
            return rootView;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only BadgeCount changes refresh the tab, and all other property changes are ignored.
            if (e.PropertyName.Equals("BadgeCount"))
            {
                UpdateTab();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribed here and removed in OnDestroyView. The immediate UpdateTab call shows the
            // current count without waiting for a change.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            UpdateTab();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            int height = v.GetChildAt(0).MeasuredHeight - v.MeasuredHeight;
            // Same near-bottom test as the other tabs: when content is 1500 pixels taller than the
            // viewport, scrollY 1460 leaves 40, which is under 50, so more data loads.
            if (height - scrollY < 50)
            {
                ViewModel.LoadDataCommand.Execute();
            }
        }

        private void UpdateTab()
        {
            if (ParentFragment is AppointmentsListView parentFragment)
            {
                parentFragment.UpdateTab(1, ViewModel.BadgeCount);
            }
        }
    }
}
