/*
 * Runs the screen for cancelling a viewing or valuation. Initialize sets the heading text by
 * appointment type and fetches the appointment by AppointmentId only when none was supplied, then
 * fills in the date, address, other-party details and the list of reasons. Each change to
 * SelectedReason or ReasonText goes through SetReasonField, which recomputes the required/optional
 * label, the characters remaining and CanContinue. CancelAppointment sends the reason and text,
 * then tracks, publishes a refresh message and navigates on; any failure is logged and shown as a
 * toast. The reschedule, message and call commands hand the current state to other screens or the
 * dialer.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using System;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class CancelAppointmentReasonViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Maximum length of ReasonText. CharactersRemaining is this minus the text length and can
        /// go negative: 260 characters gives -10, and CanContinue is then forced false.
        /// </summary>
        private const int CharacterLimit = 250;
        private const string AppointmentsErrorMessage = "Could not get appointment details, please try again";

        private readonly IAppointmentsService _appointmentsService;
        private readonly IUserService _userService;

        private int _appointmentId;
        private AppointmentType _appointmentType;
        private Appointment _appointment;
        /// <summary>
        /// Starts with the label for the state where no reason is selected, which matches what
        /// SetReasonField sets in that case.
        /// </summary>
        private string _reasonTextOptional = "(optional)";
        /// <summary>
        /// Starts empty rather than null, so SetReasonField can read ReasonText.Length before any
        /// text is entered.
        /// </summary>
        private string _reasonText = string.Empty;
        private string _headerText;
        private string _appointmentDate;
        private string _address;

        private string _appointmentWithTitle;
        private int _otherPartyId;
        private string _otherPartyPhoneNumber;
        private string _otherPartyName;
        private string _otherPartyDescription;
        private string _otherPartyInitials;
        private bool _showCallOtherParty;
        private List<KeyValuePair<string, AppointmentCancellationReasonType>> _cancellationReasons;
        private AppointmentCancellationReasonType? _selectedReason;
        /// <summary>
        /// Starts at the full limit, which matches the empty starting text.
        /// </summary>
        private int _charactersRemaining = CharacterLimit;
        /// <summary>
        /// Stays false until a reason is selected, so the screen starts unable to continue.
        /// </summary>
        private bool _canContinue;

        /// <summary>
        /// Each read of these command properties builds a new command object that wraps the
        /// matching private method.
        /// </summary>
        public IMvxAsyncCommand RescheduleCommand => new MvxAsyncCommand(RescheduleAppointment);

        public IMvxAsyncCommand MessageOtherPartyCommand => new MvxAsyncCommand(MessageOtherParty);

        public IMvxCommand CallOtherPartyCommand => new MvxCommand(CallOtherParty);

        public IMvxAsyncCommand CancelAppointmentCommand => new MvxAsyncCommand(CancelAppointment);

        public CancelAppointmentReasonViewModel(IAppointmentsService appointmentsService, IUserService userService)
        {
            _appointmentsService = appointmentsService;
            _userService = userService;
        }

        /// <summary>
        /// Expects AppointmentType, and either Appointment or AppointmentId, to be set before it
        /// runs. Any type other than Viewing gets the valuation wording.
        /// </summary>
        public override async Task Initialize()
        {
            PageTitle = "Cancel appointment";

            if (AppointmentType == AppointmentType.Viewing)
            {
                HeaderText = "You're about to cancel this viewing";
                AppointmentWithTitle = "Viewing with";
            }
            else
            {
                HeaderText = "You're about to cancel this valuation";
                AppointmentWithTitle = "Valuation with";
            }

            if (Appointment == null)
            {
                await LoadData();
            }

            // Checked again because LoadData leaves the appointment null when it fails. In that
            // case SetValues is skipped, and the date, address, other-party fields and reasons
            // stay unset.
            if (Appointment != null)
            {
                SetValues();
            }
        }

        private async Task LoadData()
        {
            try
            {
                // The finally block clears this on every path, including the early return after an
                // error response.
                IsBusy = true;

                var response = await _appointmentsService.GetAppointmentDetail(AppointmentId);

                if (response.HasErrors())
                {
                    // The error is logged only when one is attached to the response, but the alert
                    // below is shown either way.
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Appointments, nameof(CancelAppointmentReasonViewModel) + "." + nameof(LoadData), "Response", AppGlobals.ToDictionary());
                    }

                    _messageDialog.ErrorAlert(AppointmentsErrorMessage);
                    return;
                }

                // Writes the backing field directly, so no property-changed notification is raised
                // for Appointment. Later reads through the property still see this value.
                _appointment = response.Content.Data.User.Appointment;
            }
            catch (Exception ex)
            {
                // Covers a failed call and also any null in the nested Content.Data.User chain.
                // The same alert is shown as for an error response.
                _eventTrackerService.TrackException(ex, EventAreaTypes.Appointments, nameof(CancelAppointmentReasonViewModel) + "." + nameof(LoadData), "Response", AppGlobals.ToDictionary());
                _messageDialog.ErrorAlert(AppointmentsErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Requires a non-null appointment with a Property and Address. The formatter is resolved
        /// from the container at call time rather than being injected.
        /// </summary>
        private void SetValues()
        {
            var dateFormatter = IoC.Container.Get<IDateFormatter>();
            AppointmentDate = dateFormatter.ToString(_appointment.StartTime, DateTimeFormat.FullDayMonthTime);

            Address = _appointment.Property.Address.FullAddress;

            SetOtherPartyDetails();
            SetReasons();
        }

        private void SetOtherPartyDetails()
        {
            // The helper decides who the other party is from the appointment type, the current
            // user's id, the appointment and a site flag. Every displayed field is copied from its
            // result.
            var otherPartyDetails = OtherPartyHelper.CalculateOtherParty(AppointmentType, _userService.UserModel.Id, _appointment, SiteConfig.EnableOPsModelChange);

            OtherPartyId = otherPartyDetails.OtherPartyId;
            OtherPartyName = otherPartyDetails.OtherPartyName;
            OtherPartyDescription = otherPartyDetails.OtherPartyDescription;
            OtherPartyInitials = otherPartyDetails.OtherPartyInitials;
            ShowCallOtherParty = otherPartyDetails.ShowCallOtherParty;
            OtherPartyPhoneNumber = otherPartyDetails.OtherPartyPhoneNumber;
        }

        private void SetReasons()
        {
            // The current user counts as the seller when the property owner's UserId equals their
            // id. Together with the valuation flag, this selects the reason list.
            var isSeller = _appointment.Property.Owner.UserId == _userService.UserModel.Id;
            var isValuation = AppointmentType == AppointmentType.Valuation;

            // Each entry pairs display text with the reason value that SelectedReason takes.
            CancellationReasons = AppointmentCancellationReasonHelper.GetAppointmentCancellationReasonsList(isSeller, isValuation);
        }

        private async Task RescheduleAppointment()
        {
            _eventTrackerService.TrackEvent("CancelAppt_InitiateReschedule");

            // The dictionary keys are this class's own property names.
            var parameters = new Dictionary<string, object>
            {
                [nameof(AppointmentId)] = AppointmentId,
                [nameof(AppointmentType)] = AppointmentType,
                [nameof(Appointment)] = Appointment
            };

            await _navigationService.Navigate<RescheduleAppointmentViewModel>(parameters);
        }

        private async Task MessageOtherParty()
        {
            _eventTrackerService.TrackEvent("CancelAppt_MessageOtherParty");

            var parameters = new Dictionary<string, object>
            {
                [nameof(ChatViewModel.PropertyId)] = _appointment.Property.Id,
                [nameof(ChatViewModel.PropertyAddress)] = Address,
                [nameof(ChatViewModel.OtherPartyName)] = OtherPartyName,
                [nameof(ChatViewModel.OtherPartyId)] = _otherPartyId
            };

            await _navigationService.Navigate<ChatViewModel>(parameters);
        }

        private void CallOtherParty()
        {
            _eventTrackerService.TrackEvent("AptDetail_CallOtherParty");
            _deviceService.OpenPhoneDialer(_otherPartyPhoneNumber);
        }

        /// <summary>
        /// If no reason is selected, SelectedReason.Value throws InvalidOperationException. That
        /// exception lands in the catch block below and shows the toast.
        /// </summary>
        private async Task CancelAppointment()
        {
            try
            {
                IsBusy = true;

                var response = await _appointmentsService.CancelAppointment(AppointmentId, SelectedReason.Value, ReasonText);

                if (response.HasErrors())
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Appointments, $"{nameof(CancelAppointmentReasonViewModel)}.{nameof(CancelAppointment)}", "Response", AppGlobals.ToDictionary());
                    }

                    _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
                    return;
                }

                // Runs only after a successful response, in this order: the event is tracked and
                // the refresh message published before this screen is left.
                TrackCancelEvent();
                PublishRefreshMessage();
                await NavigateToConfirmation();
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Appointments, $"{nameof(CancelAppointmentReasonViewModel)}.{nameof(CancelAppointment)}", "Response", AppGlobals.ToDictionary());
                _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void TrackCancelEvent()
        {
            // The selected reason is sent to analytics in its friendly text form.
            var properties = new Dictionary<string, string> {{"Reason", SelectedReason.ToFriendly()}};
            _eventTrackerService.TrackEvent("CancelAppt_ConfirmCancel", properties);
        }

        private void PublishRefreshMessage()
        {
            // Valuations publish the upcoming-valuations update. Every other type publishes the
            // viewing-cancelled message.
            if (AppointmentType == AppointmentType.Valuation)
            {
                _appMessagingCenter.PublishUpcomingValuationsUpdatedMessage(this);
            }
            else
            {
                _appMessagingCenter.PublishViewingCancelledMessage(this);
            }
        }

        private async Task NavigateToConfirmation()
        {
            var parameters = new Dictionary<string, object>
            {
                [nameof(Address)] = Address,
                [nameof(AppointmentDate)] = AppointmentDate,
                [nameof(AppointmentType)] = AppointmentType
            };

            // Uses the clear-stack variant of navigation. The confirmation gets only the display
            // values and the type, not the appointment itself.
            await _navigationService.NavigateWithClearStack<CancelAppointmentConfirmationViewModel>(parameters);
        }

        public int AppointmentId
        {
            get => _appointmentId;
            set => SetProperty(ref _appointmentId, value);
        }

        public AppointmentType AppointmentType
        {
            get => _appointmentType;
            set => SetProperty(ref _appointmentType, value);
        }

        public Appointment Appointment
        {
            get => _appointment;
            set => SetProperty(ref _appointment, value);
        }

        public string HeaderText
        {
            get => _headerText;
            set => SetProperty(ref _headerText, value);
        }

        public string AppointmentDate
        {
            get => _appointmentDate;
            set => SetProperty(ref _appointmentDate, value);
        }

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public string AppointmentWithTitle
        {
            get => _appointmentWithTitle;
            set => SetProperty(ref _appointmentWithTitle, value);
        }

        public int OtherPartyId
        {
            get => _otherPartyId;
            set => SetProperty(ref _otherPartyId, value);
        }

        public string OtherPartyPhoneNumber
        {
            get => _otherPartyPhoneNumber;
            set => SetProperty(ref _otherPartyPhoneNumber, value);
        }

        public string OtherPartyName
        {
            get => _otherPartyName;
            set => SetProperty(ref _otherPartyName, value);
        }

        public string OtherPartyDescription
        {
            get => _otherPartyDescription;
            set => SetProperty(ref _otherPartyDescription, value);
        }

        public string OtherPartyInitials
        {
            get => _otherPartyInitials;
            set => SetProperty(ref _otherPartyInitials, value);
        }

        public bool ShowCallOtherParty
        {
            get => _showCallOtherParty;
            set => SetProperty(ref _showCallOtherParty, value);
        }
        
        public List<KeyValuePair<string, AppointmentCancellationReasonType>> CancellationReasons
        {
            get => _cancellationReasons;
            set => SetProperty(ref _cancellationReasons, value);
        }

        /// <summary>
        /// This setter and the ReasonText setter both route through SetReasonField, so validation
        /// reruns whichever one changes.
        /// </summary>
        public AppointmentCancellationReasonType? SelectedReason 
        {
            get => _selectedReason;
            set => SetReasonField(ref _selectedReason, value);
        }

        public string ReasonTextOptional
        {
            get => _reasonTextOptional;
            set => SetProperty(ref _reasonTextOptional, value);
        }

        public string ReasonText
        {
            get => _reasonText;
            set => SetReasonField(ref _reasonText, value);
        }

        public int CharactersRemaining
        {
            get => _charactersRemaining;
            set => SetProperty(ref _charactersRemaining, value);
        }

        public bool CanContinue
        {
            get => _canContinue;
            set => SetProperty(ref _canContinue, value);
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name for the change notification.
        /// Worked cases: no reason gives "(optional)" and false; Other with blank or whitespace
        /// text gives "(required)" and false; Other with "Moved away" gives true; any other reason
        /// gives true even with empty text.
        /// </summary>
        private void SetReasonField<T>(ref T currentValue, T newValue,[System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            SetProperty(ref currentValue, newValue, propertyName);
            
            if (!SelectedReason.HasValue)
            {
                CanContinue = false;
                ReasonTextOptional = "(optional)";
            }
            else if (SelectedReason == AppointmentCancellationReasonType.Other)
            {
                ReasonTextOptional = "(required)";
                CanContinue = !String.IsNullOrWhiteSpace(ReasonText);
            }
            else
            {
                ReasonTextOptional = "(optional)";
                CanContinue = true;
            }

            // Assumes ReasonText is not null. An empty string leaves the full 250.
            CharactersRemaining = CharacterLimit - ReasonText.Length;

            // Runs last, so it overrides any true set above. For example, 251 characters gives -1
            // remaining and false, whatever the reason.
            if(ReasonText.Length > CharacterLimit)
            {
                CanContinue = false;
            }
        }
    }
}
