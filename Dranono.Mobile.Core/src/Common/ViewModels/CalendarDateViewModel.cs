/*
 * Wraps one CalendarDate for display, exposing a short day name, the day of the month and a
 * selection status, all of which raise change notifications. The status comes from the date's
 * times and depends on the appointment type: in-person appointments check the Instant flag, and
 * any other type checks Available. A null date leaves every property at its default, so Status
 * reads UnselectedWithAvailabilty, the first enum value.
 */
using System.Linq;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class CalendarDateViewModel : ObservableObject
    {
        /// <summary>
        /// Returns the date to an unselected status. For example, an in-person date whose times are
        /// all Available but none Instant becomes UnselectedNoAvailabilty. CalendarDate must be set
        /// before this is called.
        /// </summary>
        public void ResetStatus(AppointmentType appointmentType)
        {
            if (appointmentType == AppointmentType.InPerson)
            {
                if (CalendarDate.Times.Any(x => x.Instant))
                {
                    Status = CalendarDateStatus.UnselectedWithAvailabilty;
                }
                else
                {
                    Status = CalendarDateStatus.UnselectedNoAvailabilty;
                }
            }
            else
            {
                if (CalendarDate.Times.Any(x => x.Available))
                {
                    Status = CalendarDateStatus.UnselectedWithAvailabilty;
                }
                else
                {
                    Status = CalendarDateStatus.UnselectedNoAvailabilty;
                }
            }
        }

        public enum CalendarDateStatus
        {
            UnselectedWithAvailabilty,
            UnselectedNoAvailabilty,
            SelectedNoAvailabilty,
            Selected
        }

        public CalendarDateViewModel(CalendarDate date, AppointmentType appointmentType)
        {
            if (date == null)
            {
                return;
            }

            CalendarDate = date;

            // The "ddd" format gives the current culture's short day name, such as Mon, and Day
            // gives a number from 1 to 31.
            DayName = date.Date.ToString("ddd");
            DayNumber = date.Date.Day.ToString();
            ResetStatus(appointmentType);
        }
        
        private CalendarDate _calendarDate;
        public CalendarDate CalendarDate
        {
            get => _calendarDate;
            set => SetProperty(ref _calendarDate , value);
        }

        private string _dayName;
        public string DayName
        {
            get => _dayName;
            set => SetProperty(ref _dayName , value);
        }
        
        private string _dayNumber;
        public string DayNumber
        {
            get => _dayNumber;
            set => SetProperty(ref _dayNumber , value);
        }
        
        private CalendarDateStatus _status;

        public CalendarDateStatus Status
        {
            get => _status;
            set => SetProperty(ref _status , value);
        }
    }
}
