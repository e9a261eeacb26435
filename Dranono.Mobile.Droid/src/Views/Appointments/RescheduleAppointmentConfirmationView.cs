/*
 * Shows the reschedule confirmation screen in the main activity's host fragment, relying on the
 * base class for inflation.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.appointments.RescheduleAppointmentConfirmationView")]
    public class RescheduleAppointmentConfirmationView : BaseFragment<RescheduleAppointmentConfirmationViewModel>
    {
        protected override int FragmentId => Resource.Layout.rebookappointmentconfirmation_view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The view model supplies the title, which is set before the base class builds the
            // view.
            SetViewTitle(ViewModel.PageTitle);

            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
