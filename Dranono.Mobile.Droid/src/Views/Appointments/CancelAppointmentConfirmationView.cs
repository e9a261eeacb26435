/*
 * Shows the appointment cancellation confirmation screen in the main activity's host fragment,
 * using the base class's normal layout inflation.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.appointments.CancelAppointmentConfirmationView")]
    public class CancelAppointmentConfirmationView : BaseFragment<CancelAppointmentConfirmationViewModel>
    {
        protected override int FragmentId => Resource.Layout.cancelappointmentconfirmation_view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The title comes from the view model and is set before the base class inflates the
            // layout.
            SetViewTitle(ViewModel.PageTitle);

            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
