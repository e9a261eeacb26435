/*
 * Shows the reschedule screen with an appointment details label and two calendar time pickers, one
 * for instant times and one for requestable times. OnCreateView finds the three views and
 * subscribes to the view model and to both pickers. When AppointmentDetails changes, the label is
 * rewritten and the date and time inside it are bolded. The two picker handlers make sure at most
 * one picker holds a selection.
 */
using System.ComponentModel;
using Android.Runtime;
using Android.Text;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Views.Common;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.appointments.RescheduleAppointmentView")]
    public class RescheduleAppointmentView : BaseFragment<RescheduleAppointmentViewModel>
    {
        TextView lbl_appointmentDetails;
        CalendarTimesDisplay cc_instantTimePicker;
        CalendarTimesDisplay cc_requestableTimePicker;

        protected override int FragmentId => Resource.Layout.rebookappointment_view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            lbl_appointmentDetails = view.FindViewById<TextView>(Resource.Id.tv_resheduleAppointmentDetails);
            cc_instantTimePicker = view.FindViewById<CalendarTimesDisplay>(Resource.Id.cc_instantTimePicker);
            cc_requestableTimePicker = view.FindViewById<CalendarTimesDisplay>(Resource.Id.cc_requestableTimePicker);

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            cc_instantTimePicker.PropertyChanged += Cc_instantTimePicker_PropertyChanged;
            cc_requestableTimePicker.PropertyChanged += Cc_requestableTimePicker_PropertyChanged;

            return view;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other view model properties are ignored. The bold spans use the AppointmentDate and
            // AppointmentTime values current at the moment the details change.
            if(e.PropertyName == nameof(ViewModel.AppointmentDetails))
            {
                lbl_appointmentDetails.SetText(ViewModel.AppointmentDetails, TextView.BufferType.Spannable);

                if(lbl_appointmentDetails.TextFormatted is SpannableString spannableString)
                {
                    spannableString.MakeTextBold(ViewModel.AppointmentDate);
                    spannableString.MakeTextBold(ViewModel.AppointmentTime);
                    lbl_appointmentDetails.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
                }
            }
        }

        /// <summary>
        /// Picking a requestable time clears the instant picker when it already holds a selection.
        /// For example, if the instant picker holds 10:00 and the user taps a requestable slot,
        /// both are non-null, so the instant picker is cleared. The check on this picker's own
        /// SelectedTime means a picker that is being cleared never clears the other in turn.
        /// </summary>
        void Cc_requestableTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(cc_requestableTimePicker.SelectedTime) && 
                cc_instantTimePicker.SelectedTime != null && 
                cc_requestableTimePicker.SelectedTime != null)
            {
                cc_instantTimePicker.ClearSelection();
            }
        }

        /// <summary>
        /// Mirror of the handler above: an instant pick clears any requestable selection.
        /// </summary>
        void Cc_instantTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(cc_instantTimePicker.SelectedTime) && 
                cc_requestableTimePicker.SelectedTime != null && 
                cc_instantTimePicker.SelectedTime != null)
            {
                cc_requestableTimePicker.ClearSelection();
            }
        }
    }
}
