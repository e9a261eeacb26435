/*
 * Runs the screen for checking a reschedule before it is sent. Initialize reads the Appointment,
 * NewAppointmentTime, IsRequestedAppointment and AppointmentType set on the view model. From them
 * it builds the headings, the old and new time texts, the address, the other-party details and a
 * suggestion text. RescheduleAppointmentCommand sends the appointment id and the new time. On
 * success it navigates to the final confirmation with the id the service returns and the
 * clear-stack variant; on failure it logs and shows a toast. ChangeTime goes back one view. The
 * message and call commands use the other-party id and phone number captured in
 * SetOtherPartyDetails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using MvvmCross.Commands;

using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;
using Dranono.Mobile.Services.Appointments.Services.Queries.RescheduleAppointmentResponse;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;

using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;

using Dranono.Mobile.Shared;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class RescheduleAppointmentConfirmationCheckViewModel : NativeBaseViewModel
    {
        private readonly IAppointmentsService _appointmentsService;
        private readonly IUserService _userService;

        /// <summary>
        /// Kept only in fields, with no change notification. They are read by the message and call
        /// commands.
        /// </summary>
        private int _otherPartyId;
        private string _otherPartyPhoneNumber;

        private Appointment _appointment;

        public Appointment Appointment
        {
            get => _appointment;
            set => SetProperty(ref _appointment, value);
        }

        private bool _isRequestedAppointment;

        public bool IsRequestedAppointment
        {
            get => _isRequestedAppointment;
            set => SetProperty(ref _isRequestedAppointment, value);
        }

        private DateTime _newAppointmenTime;

        public DateTime NewAppointmentTime
        {
            get => _newAppointmenTime;
            set => SetProperty(ref _newAppointmenTime, value);
        }

        private string _headerText;

        public string HeaderText
        {
            get => _headerText;
            set => SetProperty(ref _headerText, value);
        }

        private string _newTimeText;

        public string NewTimeText
        {
            get => _newTimeText;
            set => SetProperty(ref _newTimeText, value);
        }

        private string _originalTimeText;

        public string OriginalTimeText
        {
            get => _originalTimeText;
            set => SetProperty(ref _originalTimeText, value);
        }

        private string _address;

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        private bool _showContactOtherPartyText;

        public bool ShowContactOtherPartyText
        {
            get => _showContactOtherPartyText;
            set => SetProperty(ref _showContactOtherPartyText, value);
        }

        /// <summary>
        /// Each read builds a new command object around the matching private method.
        /// </summary>
        public IMvxAsyncCommand RescheduleAppointmentCommand => new MvxAsyncCommand(RescheduleAppointment);
        public IMvxCommand ChangeTimeCommand => new MvxCommand(ChangeTime);

        private string _otherPartyName;

        public string OtherPartyName
        {
            get => _otherPartyName;
            set => SetProperty(ref _otherPartyName, value);
        }

        private string _otherPartyDescription;

        public string OtherPartyDescription
        {
            get => _otherPartyDescription;
            set => SetProperty(ref _otherPartyDescription, value);
        }

        private string _otherPartyImageUrl;

        public string OtherPartyImageUrl
        {
            get => _otherPartyImageUrl;
            set => SetProperty(ref _otherPartyImageUrl, value);
        }

        private string _otherPartyInitials;

        public string OtherPartyInitials
        {
            get => _otherPartyInitials;
            set => SetProperty(ref _otherPartyInitials, value);
        }

        public IMvxAsyncCommand MessageOtherPartyCommand => new MvxAsyncCommand(MessageOtherParty);
        public IMvxCommand CallOtherPartyCommand => new MvxCommand(CallOtherParty);

        private bool _showCallOtherParty;

        public bool ShowCallOtherParty
        {
            get => _showCallOtherParty;
            set => SetProperty(ref _showCallOtherParty, value);
        }

        private string _appointmentWithHeader;

        public string AppointmentWithHeader
        {
            get => _appointmentWithHeader;
            set => SetProperty(ref _appointmentWithHeader, value);
        }

        private AppointmentType _appointmentType;

        public AppointmentType AppointmentType
        {
            get => _appointmentType;
            set => SetProperty(ref _appointmentType, value);
        }

        private string _rescheduleRequestText;

        public string RescheduleRequestText
        {
            get => _rescheduleRequestText;
            set => SetProperty(ref _rescheduleRequestText, value);
        }

        public RescheduleAppointmentConfirmationCheckViewModel(IAppointmentsService appointmentsService, IUserService userService)
        {
            _appointmentsService = appointmentsService;
            _userService = userService;          
        }

        /// <summary>
        /// Requires Appointment to be set, since its StartTime and Property are read directly. A
        /// null appointment throws here.
        /// </summary>
        public override async Task Initialize()
        {
            PageTitle = "Reschedule appointment";

            if (IsRequestedAppointment)
            {
                HeaderText = "Confirm requested new date and time";
                ShowContactOtherPartyText = true;
            }
            else
            {
                HeaderText = "Confirm new date and time";
                ShowContactOtherPartyText = false;
            }

            // A first value based on AppointmentType. SetAppointmentWithHeader, run later through
            // SetOtherPartyDetails, may overwrite it.
            if (AppointmentType == AppointmentType.Valuation)
            {
                AppointmentWithHeader = "Valuation with";
            }
            else
            {
                AppointmentWithHeader = "Viewing with";
            }

            var dateFormatter = IoC.Container.Get<IDateFormatter>();
            // The original and new times are both formatted with the same TwelveHourTime format,
            // through a formatter resolved from the container.
            OriginalTimeText = dateFormatter.ToString(Appointment.StartTime, DateTimeFormat.TwelveHourTime);
            NewTimeText = dateFormatter.ToString(NewAppointmentTime, DateTimeFormat.TwelveHourTime);
            Address = _appointment.Property.Address.FullAddress;

            SetOtherPartyDetails();

            // Awaits an already finished task, so the method completes synchronously.
            await Task.FromResult(true);
        }

        private void SetOtherPartyDetails()
        {
            // The type used here comes from the appointment's Typename, not from the
            // AppointmentType property that the headings use.
            var appointmentType = AppointmentTypeHelper.GetType(Appointment.Typename);
            var otherPartyDetails = OtherPartyHelper.CalculateOtherParty(appointmentType, _userService.UserModel.Id, _appointment, SiteConfig.EnableOPsModelChange);

            _otherPartyId = otherPartyDetails.OtherPartyId;
            OtherPartyName = otherPartyDetails.OtherPartyName;
            OtherPartyDescription = otherPartyDetails.OtherPartyDescription;
            OtherPartyInitials = otherPartyDetails.OtherPartyInitials;
            ShowCallOtherParty = otherPartyDetails.ShowCallOtherParty;
            // The id and phone number go straight to fields. The remaining details are set through
            // properties, so the view is notified of them.
            _otherPartyPhoneNumber = otherPartyDetails.OtherPartyPhoneNumber;

            // Both methods compare OtherPartyDescription, so they must run after it is set above.
            SetAppointmentWithHeader();
            SetRescheduleRequestText();
        }

        private async Task MessageOtherParty()
        {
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
            _deviceService.OpenPhoneDialer(_otherPartyPhoneNumber);
        }

        private void ChangeTime()
        {
            // Goes back a single view without sending anything to the service.
            _navigationService.GoBackView(1);
        }

        private async Task RescheduleAppointment()
        {
            try
            {
                IsBusy = true;

                // Uses the appointment's own Id together with the chosen NewAppointmentTime.
                var response = await _appointmentsService.RescheduleAppointment(Appointment.Id, NewAppointmentTime);

                if (response.HasErrors())
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Appointments, $"{nameof(RescheduleAppointmentConfirmationCheckViewModel)}.{nameof(RescheduleAppointment)}", "Response", AppGlobals.ToDictionary());
                    }

                    _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
                    return;
                }

                // Passes on the id the service returns, which may differ from Appointment.Id.
                await NavigateToConfirmation(response.Content.Data.RescheduleAppointment.Id);
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Appointments, $"{nameof(RescheduleAppointmentConfirmationCheckViewModel)}.{nameof(RescheduleAppointment)}", "Response", AppGlobals.ToDictionary());
                _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task NavigateToConfirmation(int newAppointmentId)
        {
            var parameters = new Dictionary<string, object>
            {
                [nameof(Appointment)] = Appointment,
                [nameof(NewAppointmentTime)] = NewAppointmentTime,
                [nameof(IsRequestedAppointment)] = IsRequestedAppointment,           
                ["NewAppointmentId"] = newAppointmentId,
                [nameof(AppointmentType)] = AppointmentType
            };

            await _navigationService.NavigateWithClearStack<RescheduleAppointmentConfirmationViewModel>(parameters);
        }

        /// <summary>
        /// Expects OtherPartyDescription to be non-null. Example: a valuation whose description
        /// equals OwnerDescription gets "Valuation hosted by". A description matching neither
        /// constant leaves the header Initialize set.
        /// </summary>
        private void SetAppointmentWithHeader()
        {
            if (AppointmentType == AppointmentType.Valuation)
            {
                if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
                {
                    AppointmentWithHeader = "Valuation with";
                    return;
                }
                else if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
                {
                    AppointmentWithHeader = "Valuation hosted by";
                    return;
                }
            }
            else {
                if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
                {
                    AppointmentWithHeader = "Viewing with";
                    return;
                }
                else if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
                {
                    AppointmentWithHeader = "Viewing hosted by";
                    return;
                }
            }
        }

        /// <summary>
        /// Picks the suggestion by matching OtherPartyDescription against four constants in turn.
        /// If none match, RescheduleRequestText keeps its earlier value, which is null on the first
        /// run.
        /// </summary>
        private void SetRescheduleRequestText()
        {
            if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
            {
                RescheduleRequestText = "Why not ask your Local Property Partner when they’re available?";
                return;
            }
            else if (OtherPartyDescription.Equals(OtherPartyHelper.BuyerDescription))
            {
                RescheduleRequestText = "Why not ask the prospective buyer when they’re available?";
                return;
            }
            else if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
            {
                RescheduleRequestText = "Why not ask the seller when they’re available?";
                return;
            }
            else if (OtherPartyDescription.Equals(OtherPartyHelper.AveDescription))
            {
                RescheduleRequestText = "Why not ask the Accompanied Viewing Expert when they’re available?";
            }
        }
    }
}
