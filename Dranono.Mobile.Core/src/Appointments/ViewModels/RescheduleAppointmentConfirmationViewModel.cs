/*
 * Shows the result of rescheduling an appointment and lets the user message or call the other
 * party, or move on. The caller sets IsRequestedAppointment, AppointmentType, NewAppointmentTime,
 * NewAppointmentId and Appointment before Initialize runs. Initialize then picks confirmed or
 * requested wording, formats the new time, reads the address and asks OtherPartyHelper who the
 * other party is. SetOtherPartyDetails keeps that party's id and phone number in private fields
 * for the message and call commands, and refines the header. Finish rebuilds navigation so the new
 * appointment's details sit above the appointments list.
 */
using ELDALIA.Mobile.PushNotifications.Contract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.Common.Helpers;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class RescheduleAppointmentConfirmationViewModel : NativeBaseViewModel
    {
        private readonly IUserService _userService;

        /// <summary>
        /// Opens a chat about this property with the other party that SetOtherPartyDetails found.
        /// </summary>
        public IMvxAsyncCommand MessageOtherPartyCommand => new MvxAsyncCommand(MessageOtherParty);

        /// <summary>
        /// ShowCallOtherParty comes from the same helper result and is the flag a view can bind to
        /// for this action.
        /// </summary>
        public IMvxCommand CallOtherPartyCommand => new MvxCommand(CallOtherParty);

        public IMvxAsyncCommand FinishCommand => new MvxAsyncCommand(Finish);

        /// <summary>
        /// _otherPartyId and _otherPartyPhoneNumber are filled only by SetOtherPartyDetails during
        /// Initialize, so before that the commands read their defaults of 0 and null.
        /// </summary>
        private int _otherPartyId;

        private string _otherPartyPhoneNumber;

        /// <summary>
        /// Must be set before Initialize, because Initialize and Finish dereference its Property,
        /// Address and Typename.
        /// </summary>
        private Appointment _appointment;

        public Appointment Appointment
        {
            get { return _appointment; }
            set { SetProperty(ref _appointment, value); }
        }

        /// <summary>
        /// Set by the caller. True means the other party still has to accept the new time, and
        /// false means the change is already confirmed.
        /// </summary>
        private bool _isRequestedAppointment;

        public bool IsRequestedAppointment
        {
            get => _isRequestedAppointment;
            set => SetProperty(ref _isRequestedAppointment, value);
        }

        private DateTime _newAppointmentTime;

        public DateTime NewAppointmentTime
        {
            get => _newAppointmentTime;
            set => SetProperty(ref _newAppointmentTime, value);
        }

        /// <summary>
        /// Id of the appointment after rescheduling. Finish opens the details page for this id, not
        /// for any id held in Appointment.
        /// </summary>
        private int _newAppointmentId;

        public int NewAppointmentId
        {
            get => _newAppointmentId;
            set => SetProperty(ref _newAppointmentId, value);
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

        private string _address;

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        private bool _showSuccessText;

        public bool ShowSuccessText
        {
            get => _showSuccessText;
            set => SetProperty(ref _showSuccessText, value);
        }

        private bool _showAwaitingConfirmationText;

        public bool ShowAwaitingConfirmationText
        {
            get => _showAwaitingConfirmationText;
            set => SetProperty(ref _showAwaitingConfirmationText, value);
        }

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

        private bool _showCallOtherParty;

        public bool ShowCallOtherParty
        {
            get => _showCallOtherParty;
            set => SetProperty(ref _showCallOtherParty, value);
        }

        private AppointmentType _appointmentType;

        public AppointmentType AppointmentType
        {
            get => _appointmentType;
            set => SetProperty(ref _appointmentType, value);
        }

        private string _appointmentWithHeader;

        public string AppointmentWithHeader
        {
            get => _appointmentWithHeader;
            set => SetProperty(ref _appointmentWithHeader, value);
        }

        /// <summary>
        /// Stays null when OtherPartyDescription matches none of the four descriptions checked in
        /// Initialize.
        /// </summary>
        private string _awaitingConfirmationText;

        public string AwaitingConfirmationText
        {
            get => _awaitingConfirmationText;
            set => SetProperty(ref _awaitingConfirmationText, value);
        }
        public RescheduleAppointmentConfirmationViewModel(IUserService userService)
        {
            _userService = userService;
        }

        public override async Task Initialize()
        {
            // The two branches set the success flag and the awaiting flag as exact opposites, so
            // the view shows only one of the two message blocks.
            if (IsRequestedAppointment)
            {
                PageTitle = "Request sent";
                HeaderText = "New date and time requested";
                ShowAwaitingConfirmationText = true;
                ShowSuccessText = false;
            }
            else
            {
                PageTitle = "Confirmed";
                HeaderText = "You rescheduled your appointment";
                ShowAwaitingConfirmationText = false;
                ShowSuccessText = true;
            }

            // Sets a default header from the type alone, and any type other than Valuation is
            // worded as a viewing. SetOtherPartyDetails runs later and may overwrite this header,
            // so the order matters.
            if (AppointmentType == AppointmentType.Valuation)
            {
                AppointmentWithHeader = "Valuation with";
            }
            else
            {
                AppointmentWithHeader = "Viewing with";
            }

            // The formatter is taken from the container when this line runs, not through the
            // constructor.
            var dateFormatter = IoC.Container.Get<IDateFormatter>();
            NewTimeText = dateFormatter.ToString(NewAppointmentTime, DateTimeFormat.WeekDayLongDate_Date_Month_Year_Time);
            
            // Requires Appointment.Property.Address to be present.
            Address = _appointment.Property.Address.FullAddress;

            // Must run before the description checks below, because they read the
            // OtherPartyDescription it sets.
            SetOtherPartyDetails();

            // Equals is called on OtherPartyDescription, so the helper must supply a non-null
            // description. The comparison is exact and case-sensitive.
            if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
            {
                AwaitingConfirmationText = "We’ll notify you when your Local Property Partner accepts your request or reschedules for another time.";
            }
            else if (OtherPartyDescription.Equals(OtherPartyHelper.BuyerDescription))
            {
                AwaitingConfirmationText = "We’ll notify you when the prospective buyer accepts your request or reschedules for another time.";
            }
            else if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
            {
                AwaitingConfirmationText = "We’ll notify you when the seller accepts your request or reschedules for another time.";
            }
            else if (OtherPartyDescription.Equals(OtherPartyHelper.AveDescription))
            {
                AwaitingConfirmationText = "We’ll notify you when your Accompanied Viewing Expert accepts your request or reschedules for another time.";
            }

            // Refreshes the home page startup data for the current user after this screen's own
            // fields are set.
            await ViewModelHelpers.SetHomePageStartupData(_userService.UserModel);
            await Task.FromResult(true);
        }

        private void SetOtherPartyDetails()
        {
            // The helper receives the type parsed from Appointment.Typename, while
            // SetAppointmentWithHeader branches on the AppointmentType property that the caller
            // set.
            var result = OtherPartyHelper.CalculateOtherParty(AppointmentTypeHelper.GetType(Appointment.Typename), _userService.UserModel.Id, _appointment, SiteConfig.EnableOPsModelChange);

            _otherPartyId = result.OtherPartyId;
            OtherPartyName = result.OtherPartyName;
            OtherPartyDescription = result.OtherPartyDescription;
            OtherPartyInitials = result.OtherPartyInitials;
            ShowCallOtherParty = result.ShowCallOtherParty;
            _otherPartyPhoneNumber = result.OtherPartyPhoneNumber;
            // Called last so that the header logic sees the description assigned just above.
            SetAppointmentWithHeader();
        }

        private void SetAppointmentWithHeader()
        {
            // Only the LppDescription and OwnerDescription values change the header. For any other
            // description, the type-only default from Initialize stays. For example, a Valuation
            // whose other party has OwnerDescription shows "Valuation hosted by".
            if (AppointmentType == AppointmentType.Valuation)
            {
                if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
                {
                    AppointmentWithHeader = "Valuation with";
                }
                else if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
                {
                    AppointmentWithHeader = "Valuation hosted by";
                }
            }
            else
            {
                if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
                {
                    AppointmentWithHeader = "Viewing with";
                }
                else if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
                {
                    AppointmentWithHeader = "Viewing hosted by";
                }
            }
        }

        private async Task MessageOtherParty()
        {
            // The navigation parameters are the property id, the display address, and the other
            // party's name and id from SetOtherPartyDetails.
            var data = new Dictionary<string, object>
            {
               {"PropertyId", _appointment.Property.Id },
               {"PropertyAddress", Address},
               {"OtherPartyName", OtherPartyName},
               {"OtherPartyId", _otherPartyId }
            };

            await _navigationService.Navigate<ChatViewModel>(data);
        }

        private void CallOtherParty()
        {
            // Passes on whatever number the helper supplied, with no formatting or check here.
            _deviceService.OpenPhoneDialer(_otherPartyPhoneNumber);
        }

        private async Task Finish()
        {
            // Taken from Typename rather than the AppointmentType property, and sent to the
            // details page together with NewAppointmentId.
            var appointmentType = AppointmentTypeHelper.GetType(Appointment.Typename);

            var data = new Dictionary<string, object>
            {
                {"AppointmentId", NewAppointmentId},
                {"AppointmentType", appointmentType}
            };

            // Clears the stack down to the appointments list first, so going back from the details
            // page lands on the list and not on this confirmation screen.
            await _navigationService.NavigateWithClearStack<AppointmentsListViewModel>(null);
            await _navigationService.Navigate<AppointmentDetailsViewModel>(data);
        }
    }
}
