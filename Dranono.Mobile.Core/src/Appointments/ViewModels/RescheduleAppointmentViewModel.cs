/*
 * Drives the reschedule screen. It loads the appointment if none was handed in, fetches the dates
 * and times the appointment can move to, and lets the user pick one date and then one time before
 * going on to a confirmation screen. Initialize must run first, because picking a date reads the
 * loaded options. Each date pick clears the earlier pick and rebuilds the instant and requestable
 * time lists from that date. Each time pick keeps only one of the two selections and refreshes the
 * summary sentence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Viewings.Models.Domain;
using Dranono.Mobile.Services.Viewings.Models.Response;
using Dranono.Mobile.Services.Viewings.Services;
using Dranono.Mobile.Services.Viewings.Services.Interfaces;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class RescheduleAppointmentViewModel: NativeBaseViewModel
    {
        /// <summary>
        /// Caps how many dates from the returned options become calendar cells; PopulateDates keeps
        /// the first 35 in response order and drops the rest.
        /// </summary>
        private const int MaximumVisibleDays = 35;
        /// <summary>
        /// Shown in place of time slots while no date is picked; the constructor and a null date
        /// pick set it.
        /// </summary>
        private const string SelectDatePrompt = "Time slots will appear after you’ve selected a date above.";
        /// <summary>
        /// Shown when the picked date has neither instant nor requestable times.
        /// </summary>
        private const string NoTimesPrompt = "Sorry, it looks like there are no time slots available. Please select a different date.";
        /// <summary>
        /// One message for every failed load, whether the response reported an error or the call
        /// threw.
        /// </summary>
        private const string AppointmentsErrorMessage = "Error fetching appointments, please try again.";

        private readonly IAppointmentsService _appointmentsService;
        private readonly IViewingService _viewingService;

        /// <summary>
        /// Reschedule options from the viewing service; stays null when that load fails, which
        /// stops Initialize from building dates.
        /// </summary>
        private ViewingEventResponseModel _appointmentsResponseModel;
        private int _appointmentId;
        private AppointmentType _appointmentType;
        private Services.Appointments.Services.Queries.AppointmentsDetailResponse.Appointment _appointment;
        private CalendarDateViewModel _selectedDate;
        /// <summary>
        /// At most one of the two time selections is set, because each time-pick method clears the
        /// other.
        /// </summary>
        private CalendarTimeViewModel _selectedRequestableTime;
        private CalendarTimeViewModel _selectedInstantTime;
        private IEnumerable<CalendarDateViewModel> _visibleDates;
        private bool _showInstantTimes;
        private IEnumerable<CalendarTimeViewModel> _instantTimes;
        private bool _showRequestableTimes;
        private IEnumerable<CalendarTimeViewModel> _requestableTimes;
        private string _noTimesText;
        private string _appointmentDetails;
        private string _appointmentDate;
        private string _appointmentTime;
        private bool _showAppointmentDetails;
        private bool _canContinue;

        /// <summary>
        /// Commands bound by the view; the pick handlers update selection state and the summary,
        /// and only the reschedule command is async because it navigates.
        /// </summary>
        public IMvxCommand<CalendarDateViewModel> SelectDateCommand => new MvxCommand<CalendarDateViewModel>(SelectDate);
        public IMvxCommand<CalendarTimeViewModel> SelectInstantTimeCommand => new MvxCommand<CalendarTimeViewModel>(SelectInstantTime);
        public IMvxCommand<CalendarTimeViewModel> SelectRequestableTimeCommand => new MvxCommand<CalendarTimeViewModel>(SelectRequestableTime);
        public IMvxAsyncCommand RescheduleAppointmentCommand => new MvxAsyncCommand(RescheduleAppointment);

        public RescheduleAppointmentViewModel(
            IAppointmentsService appointmentsService,
            IViewingService viewingService)
        {
            _appointmentsService = appointmentsService;
            _viewingService = viewingService;

            PageTitle = "Reschedule appointment";

            // Start with empty lists rather than null, so bindings and the Any() checks in
            // SelectDate have something to enumerate before a date is picked.
            VisibleDates = new List<CalendarDateViewModel>();
            InstantTimes = new List<CalendarTimeViewModel>();
            RequestableTimes = new List<CalendarTimeViewModel>();

            NoTimesText = SelectDatePrompt;
        }

        /// <summary>
        /// Appointment may already be set from navigation data; only when it is null is it fetched
        /// by AppointmentId. Options load only once an appointment exists, and dates are built only
        /// once options arrived, so any failure leaves VisibleDates empty after an alert.
        /// </summary>
        public override async Task Initialize()
        {
            if (Appointment == null)
            {
                await LoadAppointment();
            }

            if (Appointment != null)
            {
                await LoadAvailableAppointents();
                if (_appointmentsResponseModel != null)
                {
                    PopulateDates();
                }
            }
        }

        /// <summary>
        /// Fetches appointment details. On a reported error or an exception it tracks the problem,
        /// shows the alert and leaves the appointment null. IsBusy is cleared in finally on every
        /// path, including the early return.
        /// </summary>
        private async Task LoadAppointment()
        {
            try
            {
                IsBusy = true;
                var appointmentResponse = await _appointmentsService.GetAppointmentDetail(AppointmentId);

                if (appointmentResponse.HasErrors())
                {
                    if (appointmentResponse?.Error != null)
                    {
                        _eventTrackerService.TrackException(appointmentResponse.Error, EventAreaTypes.System, $"{nameof(RescheduleAppointmentViewModel)}.{nameof(LoadAppointment)}", "Response", AppGlobals.ToDictionary());
                    }

                    _messageDialog.ErrorAlert(AppointmentsErrorMessage);
                    return;
                }

                // Writes the backing field directly rather than going through the Appointment
                // setter.
                _appointment = appointmentResponse.Content.Data.User.Appointment;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.System, $"{nameof(RescheduleAppointmentViewModel)}.{nameof(LoadAppointment)}", "Response", AppGlobals.ToDictionary());
                _messageDialog.ErrorAlert(AppointmentsErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks the viewing service for date and time options for this appointment id. A
        /// non-success status or empty content counts as failure: it is tracked when an error
        /// object exists, the alert is shown, and only a successful response is kept.
        /// </summary>
        private async Task LoadAvailableAppointents()
        {
            try
            {
                IsBusy = true;
                var eventResponseModel = await _viewingService.GetRescheduleViewingDateTimeOptions(ViewingServiceOptionsHelper.UserTaskJson, AppointmentId);

                if (!eventResponseModel.IsSuccessStatusCode || eventResponseModel.Content == null)
                {
                    if (eventResponseModel?.Error != null)
                    {
                        _eventTrackerService.TrackException(eventResponseModel.Error, EventAreaTypes.System, $"{nameof(RescheduleAppointmentViewModel)}.{nameof(LoadAvailableAppointents)}", "Response", AppGlobals.ToDictionary());
                    }

                    _messageDialog.ErrorAlert(AppointmentsErrorMessage);
                    return;
                }

                _appointmentsResponseModel = eventResponseModel.Content;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.System, $"{nameof(RescheduleAppointmentViewModel)}.{nameof(LoadAvailableAppointents)}", "Response", AppGlobals.ToDictionary());
                _messageDialog.ErrorAlert(AppointmentsErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Wraps each of the first MaximumVisibleDays dates in a cell view model carrying the
        /// appointment type, then replaces VisibleDates in one assignment.
        /// </summary>
        private void PopulateDates()
        {
            var calendarDates = new List<CalendarDateViewModel>();

            foreach (var calendarDate in _appointmentsResponseModel.Dates.Take(MaximumVisibleDays))
            {
                calendarDates.Add(
                    new CalendarDateViewModel(calendarDate, AppointmentType));
            }

            VisibleDates = calendarDates;
        }

        /// <summary>
        /// Order matters: ClearSelectedDate resets the status of the previous date before
        /// SelectedDate is replaced, since it works on the old SelectedDate. Example: a valuation
        /// date whose times all have Instant false gets no requestable list and an empty instant
        /// list, so it is marked SelectedNoAvailabilty and the no-times prompt is shown.
        /// </summary>
        private void SelectDate(CalendarDateViewModel selectedDate)
        {
            ClearSelectedDate();

            SelectedDate = selectedDate;
            SelectedInstantTime = null;
            SelectedRequestableTime = null;
            CanContinue = false;

            if (selectedDate == null)
            {
                NoTimesText = SelectDatePrompt;
            }
            else
            {
                // Requestable (non-instant) slots are offered only for viewings and open days; for
                // other types RequestableTimes stays the empty list set by ClearSelectedDate.
                if (AppointmentType == AppointmentType.Viewing ||
                    AppointmentType == AppointmentType.OpenDay)
                {
                    UpdateRequestableTimes();
                }

                UpdateInstantTimes();

                if (!InstantTimes.Any() && !RequestableTimes.Any())
                {
                    selectedDate.Status = CalendarDateViewModel.CalendarDateStatus.SelectedNoAvailabilty;
                    NoTimesText = NoTimesPrompt;
                }
                else
                {
                    selectedDate.Status = CalendarDateViewModel.CalendarDateStatus.Selected;
                }
            }

            // Visibility follows list contents, so an empty section is hidden rather than shown
            // empty.
            ShowInstantTimes = InstantTimes.Any();
            ShowRequestableTimes = RequestableTimes.Any();
        }

        /// <summary>
        /// Both update methods read SelectedDate, so they run only after it is assigned; the
        /// Instant flag splits one date's times into two disjoint lists.
        /// </summary>
        private void UpdateRequestableTimes()
        {
            RequestableTimes = SelectedDate
                .CalendarDate
                .Times
                .Where(x => x.Instant == false)
                .Select(x => new CalendarTimeViewModel(x))
                .ToList();
        }

        private void UpdateInstantTimes()
        {
            InstantTimes = SelectedDate
                .CalendarDate
                .Times
                .Where(x => x.Instant)
                .Select(x => new CalendarTimeViewModel(x))
                .ToList();
        }

        /// <summary>
        /// Hands the old date back to its type's default status, empties both time lists and
        /// selections, and calls SetAppointmentDetails, which then finds no time and hides the
        /// summary.
        /// </summary>
        private void ClearSelectedDate()
        {
            if (SelectedDate != null)
            {
                SelectedDate.ResetStatus(AppointmentType);
            }

            ShowInstantTimes = false;
            InstantTimes = new List<CalendarTimeViewModel>();
            ShowRequestableTimes = false;
            RequestableTimes = new List<CalendarTimeViewModel>();
            SelectedInstantTime = null;
            SelectedRequestableTime = null;

            SetAppointmentDetails();
        }

        /// <summary>
        /// Picking an instant time drops any requestable pick; either kind of pick enables
        /// continuing.
        /// </summary>
        private void SelectInstantTime(CalendarTimeViewModel selectedTime)
        {
            SelectedInstantTime = selectedTime;
            SelectedRequestableTime = null;
            CanContinue = true;
            SetAppointmentDetails();
        }

        /// <summary>
        /// Mirror of SelectInstantTime with the roles swapped.
        /// </summary>
        private void SelectRequestableTime(CalendarTimeViewModel selectedTime)
        {
            SelectedInstantTime = null;
            SelectedRequestableTime = selectedTime;
            CanContinue = true;
            SetAppointmentDetails();
        }

        private void SetAppointmentDetails()
        {
            var selectedTime = SelectedInstantTime ?? SelectedRequestableTime;

            if (selectedTime == null)
            {
                AppointmentDetails = "";
                ShowAppointmentDetails = false;
                return;
            }

            var appointmentType = AppointmentType == AppointmentType.Valuation ? "Valuation" : "Viewing";

            var dateFormatter = IoC.Container.Get<IDateFormatter>();
            AppointmentDate = dateFormatter.ToString(SelectedDate.CalendarDate.Date, DateTimeFormat.LongDateWithoutOrdinal);
            AppointmentTime = selectedTime.Text;

            AppointmentDetails = $"I'd like to reschedule my {appointmentType} for {AppointmentDate} at {AppointmentTime}";
            ShowAppointmentDetails = true;
        }

        /// <summary>
        /// Expects a date and one time to be picked, which is when CanContinue is true. The slot
        /// start (CalendarTime.From) is added to the picked date, then passed to LocalToUtc with
        /// the Europe/London zone. For example, a From of 14:30 on a date with no time part gives
        /// 14:30 that day before conversion.
        /// </summary>
        private async Task RescheduleAppointment()
        {
            var selectedTime = SelectedRequestableTime ?? SelectedInstantTime;
            var isRequestedAppointment = SelectedRequestableTime != null;

            var utcDateTime = SelectedDate.CalendarDate.Date;
            utcDateTime = utcDateTime.Add(selectedTime.CalendarTime.From);
            utcDateTime = utcDateTime.LocalToUtc(IanaTimeZone.EuropeLondon.ToFriendlyString());

            var navData = new Dictionary<string, object>
            {
                { "Appointment", Appointment },
                { "NewAppointmentTime", utcDateTime },
                { "IsRequestedAppointment", isRequestedAppointment },
                { "AppointmentType", AppointmentType }
            };

            await _navigationService.Navigate<RescheduleAppointmentConfirmationCheckViewModel>(navData);
        }

        /// <summary>
        /// Used by LoadAppointment and by the options request.
        /// </summary>
        public int AppointmentId
        {
            get { return _appointmentId; }
            set { SetProperty(ref _appointmentId, value); }
        }

        /// <summary>
        /// Decides which time lists are built, how date cells are styled and reset, and how the
        /// summary is worded.
        /// </summary>
        public AppointmentType AppointmentType
        {
            get { return _appointmentType; }
            set { SetProperty(ref _appointmentType, value); }
        }

        /// <summary>
        /// May be supplied before Initialize to skip the details fetch; it is passed unchanged to
        /// the confirmation screen.
        /// </summary>
        public Services.Appointments.Services.Queries.AppointmentsDetailResponse.Appointment Appointment
        {
            get { return _appointment; }
            set { SetProperty(ref _appointment, value); }
        }

        public CalendarDateViewModel SelectedDate
        {
            get { return _selectedDate; }
            set { RaiseAndUpdate(ref _selectedDate, value); }
        }

        public CalendarTimeViewModel SelectedRequestableTime
        {
            get { return _selectedRequestableTime; }
            set { RaiseAndUpdate(ref _selectedRequestableTime, value); }
        }

        public CalendarTimeViewModel SelectedInstantTime
        {
            get { return _selectedInstantTime; }
            set { RaiseAndUpdate(ref _selectedInstantTime, value); }
        }

        public IEnumerable<CalendarDateViewModel> VisibleDates
        {
            get { return _visibleDates; }
            set { RaiseAndUpdate(ref _visibleDates, value); }
        }

        public bool ShowInstantTimes
        {
            get { return _showInstantTimes; }
            set { RaiseAndUpdate(ref _showInstantTimes, value); }
        }

        public IEnumerable<CalendarTimeViewModel> InstantTimes
        {
            get { return _instantTimes; }
            set { RaiseAndUpdate(ref _instantTimes, value); }
        }

        public bool ShowRequestableTimes
        {
            get { return _showRequestableTimes; }
            set { RaiseAndUpdate(ref _showRequestableTimes, value); }
        }

        public IEnumerable<CalendarTimeViewModel> RequestableTimes
        {
            get { return _requestableTimes; }
            set { RaiseAndUpdate(ref _requestableTimes, value); }
        }

        public string NoTimesText
        {
            get { return _noTimesText; }
            set { RaiseAndUpdate(ref _noTimesText, value); }
        }

        public string AppointmentDetails
        {
            get { return _appointmentDetails; }
            set { RaiseAndUpdate(ref _appointmentDetails, value); }
        }

        public string AppointmentDate
        {
            get { return _appointmentDate; }
            set { RaiseAndUpdate(ref _appointmentDate, value); }
        }

        public string AppointmentTime
        {
            get { return _appointmentTime; }
            set { RaiseAndUpdate(ref _appointmentTime, value); }
        }

        public bool ShowAppointmentDetails
        {
            get { return _showAppointmentDetails; }
            set { RaiseAndUpdate(ref _showAppointmentDetails, value); }
        }

        /// <summary>
        /// Set true by either time pick and false by each date pick.
        /// </summary>
        public bool CanContinue
        {
            get { return _canContinue; }
            set { RaiseAndUpdate(ref _canContinue, value); }
        }
    }
}
