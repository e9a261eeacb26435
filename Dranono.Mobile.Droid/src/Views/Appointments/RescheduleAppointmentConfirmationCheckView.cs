/*
 * Shows the reschedule confirmation check screen in the main activity's host fragment, with no
 * behaviour beyond the base class's inflation.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.appointments.RescheduleAppointmentConfirmationCheckView")]
    public class RescheduleAppointmentConfirmationCheckView : BaseFragment<RescheduleAppointmentConfirmationCheckViewModel>
    {
        protected override int FragmentId => Resource.Layout.rebookappointmentconfirmationcheck_view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The page title is taken from the view model before the layout is inflated.
            SetViewTitle(ViewModel.PageTitle);

            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
