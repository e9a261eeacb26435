/*
 * Drives the appointment detail screen for a valuation, viewing or open day. Initialize sets
 * labels chosen by AppointmentType, then LoadData fetches the appointment by AppointmentId, keeps
 * it in _appointment with a status mapped for its type, and derives the display strings and Show*
 * flags that the view binds to through SetProperty change notifications. Each command property
 * wraps a private handler. Most handlers read _appointment and _appointmentStatus, so they rely on
 * a completed load. Attendance and confirm calls go to services, then publish a message and go
 * back one view; reschedule, cancel, chat, advert, feedback, offer and arrange handlers navigate
 * to other screens. Demo mode blocks several actions with an alert.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Core.Review.Views;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.Google.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Dranono.Mobile.Services.Viewings.Models.Request.Viewings;
using Dranono.Mobile.Services.Viewings.Services.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;
using Refit;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    /// <summary>
    /// Detail screen for one valuation, viewing or open day. Initialize fills the labels for the
    /// type, then loads the appointment and derives every Show* flag from its status and from
    /// whether the signed-in user owns the property.
    /// </summary>
    public class AppointmentDetailsViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Shown by LoadData when the fetch reports errors or throws, and by both attendance
        /// handlers when they catch a null reference.
        /// </summary>
        private const string AppointmentsErrorMessage = "Could not get appointment details, please try again";
        /// <summary>
        /// Shown only by MakeOffer, when navigating to the offer flow throws.
        /// </summary>
        private const string MakeOfferErrorMessage = "Could not make offer, please try again";
        /// <summary>
        /// Shared by ArrangeNewValuation and ArrangeNewViewing when their navigation throws.
        /// </summary>
        private const string ArrangeNewAppointmentErrorMessage = "Could not arrange new appointment, please try again";
        
        /// <summary>
        /// Supplies the detail fetch used by LoadData and the confirm call used by
        /// ConfirmAppointment.
        /// </summary>
        private readonly IAppointmentsService _appointmentsService;
        /// <summary>
        /// Used only by GeneratePropertyImageUrl to build the static map URL.
        /// </summary>
        private readonly IGoogleMapsStaticService _googleMapsStaticService;
        private readonly IReviewController _reviewController;
        private readonly INotificationsController _notificationController;
        /// <summary>
        /// Receives the event built by AddEventToCalendar.
        /// </summary>
        private readonly IDeviceCalendar _deviceCalendar;
        /// <summary>
        /// Supplies the UtcNow that ShowAddEventToCalendarButton compares with the start time.
        /// </summary>
        private readonly IDateTimeWrapper _dateTimeWrapper;
        /// <summary>
        /// Its UserModel.Id is compared with owner and party ids across LoadData and passed to the
        /// offer and arrange checks.
        /// </summary>
        private readonly IUserService _userService;
        /// <summary>
        /// Opens the make-offer and arrange-new-viewing flows, each given the loaded appointment.
        /// </summary>
        private readonly IViewingNavigator _viewingNavigator;
        private readonly IValuationNavigator _valuationNavigator;
        /// <summary>
        /// Queried only for valuations, to look up the trial flag for the property's postcode.
        /// </summary>
        private readonly IPostcodeService _postcodeService;
        /// <summary>
        /// Sends the attended and not-attended updates.
        /// </summary>
        private readonly IViewingService _viewingService;
        /// <summary>
        /// Null until LoadData assigns it from the response; handlers that dereference it need a
        /// successful load first.
        /// </summary>
        private Appointment _appointment;
        /// <summary>
        /// The status after mapping for this AppointmentType; read by the flag checks, by
        /// UpdateAppointmentHeader, and by the reschedule and cancel handlers to pick their tracked
        /// event name.
        /// </summary>
        private AppointmentStatus _appointmentStatus;
        
        /// <summary>
        /// Filled by SetOtherPartyDetails and sent to the chat screen as OtherPartyId.
        /// </summary>
        private int _otherPartyId;
        /// <summary>
        /// Filled together with the id and dialled by CallOtherParty.
        /// </summary>
        private string _otherPartyPhoneNumber;

        /// <summary>
        /// Backs AppointmentId; the attendance handlers read this field directly for the request
        /// BookingId and the tracked event property.
        /// </summary>
        private int _appointmentId;
        /// <summary>
        /// Backs AppointmentType; UpdateAppointmentHeader reads this field directly, which holds
        /// the same value as the property.
        /// </summary>
        private AppointmentType _appointmentType;
        private string _appointmentHeader;
        private string _date;
        private StatusPillViewModel _statusPill;
        private bool _showLocationDetails;
        private string _address;
        private string _mapImageUrl;
        private string _otherPartyName;
        private string _otherPartyDescription;
        private string _otherPartyImageUrl;
        private string _otherPartyInitials;
        private bool _showCallOtherParty;
        private bool _showNavigateToFeedback;
        private string _propertyLocationImageUrl;
        private bool _showConfirmAppointment;
        private bool _showManageAppointment;
        private string _manageAppointmentHeader;
        private string _appointmentWithHeader;
        private string _propertyImageUrl;
        private bool _showPropertyImage;
        private bool _hasRearrangedDateFrom;
        private string _rearrangedDateFrom;
        private bool _showAddEventToCalendar;
        /// <summary>
        /// Set once per load from CheckIsOwnProperty; it gates feedback navigation and chooses
        /// owner wording in UpdateAppointmentHeader.
        /// </summary>
        private bool _isLoggedInUserOwner;
        private bool _showMakeOffer;
        private bool _showArrangeAnotherAppointmentPrimary;
        private bool _showArrangeAnotherAppointmentSecondary;
        private string _arrangeAnotherAppointmentText;
        /// <summary>
        /// Backs the ShowConfirmAttendance property even though the names differ.
        /// </summary>
        private bool _hasToConfirmAttendance;
        
        #region Commands
        /// <summary>
        /// Each getter in this region builds a new command on every read, and none passes a
        /// can-execute delegate, so all gating happens inside the handlers, such as the
        /// ShowAddEventToCalendar guard and the demo-mode checks.
        /// </summary>
        public IMvxAsyncCommand GetDirectionsCommand
        {
            get => new MvxAsyncCommand(GetDirections);
        }

        public IMvxAsyncCommand RescheduleCommand
        {
            get => new MvxAsyncCommand(RescheduleAppointment);
        }

        public IMvxAsyncCommand CancelCommand
        {
            get => new MvxAsyncCommand(CancelAppointment);
        }

        public IMvxAsyncCommand MessageOtherPartyCommand
        {
            get { return new MvxAsyncCommand(MessageOtherParty); }
        }

        public IMvxCommand CallOtherPartyCommand
        {
            get { return new MvxCommand(CallOtherParty); }
        }

        public IMvxAsyncCommand ShowAdvertCommand
        {
            get { return new MvxAsyncCommand(ShowAdvert); }
        }

        /// <summary>
        /// The bound name differs from the handler: accepting runs ConfirmAppointment.
        /// </summary>
        public IMvxAsyncCommand AcceptCommand
        {
            get { return new MvxAsyncCommand(ConfirmAppointment); }
        }

        /// <summary>
        /// Attended and NotAttended both send MarkViewingAttendance. They differ only in the
        /// Attended value and the tracked event name.
        /// </summary>
        public IMvxAsyncCommand AttendedCommand
        {
            get { return new MvxAsyncCommand(ViewingAttended); }
        }

        public IMvxAsyncCommand NotAttendedCommand
        {
            get { return new MvxAsyncCommand(ViewingNotAttended); }
        }

        public IMvxCommand AddEventToCalendarCommand
        {
            get { return new MvxCommand(AddEventToCalendar); }
        }

        public IMvxAsyncCommand NavigateToFeedbackCommand
        {
            get { return new MvxAsyncCommand(NavigateToFeedback); }
        }

        public IMvxAsyncCommand MakeOfferCommand
        {
            get { return new MvxAsyncCommand(MakeOffer); }
        }

        public IMvxAsyncCommand ArrangeNewAppointmentCommand
        {
            get { return new MvxAsyncCommand(ArrangeNewAppointment); }
        }

        /// <summary>
        /// Goes with ShowSalesforceTrialManagementMessage; through CallManageAppointment it opens
        /// the dialer on a fixed number rather than the other party's.
        /// </summary>
        public IMvxAsyncCommand SalesforceManagementCall
        {
            get { return new MvxAsyncCommand(CallManageAppointment); }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Must be non-zero by the time Initialize runs, because LoadData rejects 0.
        /// NavigateToReschedule and StartCancelFlow forward it to the next screen.
        /// </summary>
        public int AppointmentId
        {
            get { return _appointmentId; }
            set { SetProperty(ref _appointmentId, value); }
        }

        /// <summary>
        /// Selects the Initialize labels, the status mapping and the branch taken by reschedule,
        /// cancel, confirm and arrange. Any value other than Valuation gets the viewing labels.
        /// </summary>
        public AppointmentType AppointmentType
        {
            get { return _appointmentType; }
            set { SetProperty(ref _appointmentType, value); }
        }

        /// <summary>
        /// Starts as the type label from Initialize; UpdateAppointmentHeader may replace it with a
        /// status sentence.
        /// </summary>
        public string AppointmentHeader
        {
            get { return _appointmentHeader; }
            set { SetProperty(ref _appointmentHeader, value); }
        }

        /// <summary>
        /// Start time formatted by LoadData in the phone's time zone.
        /// </summary>
        public string Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }
        
        /// <summary>
        /// Built by AppointmentStatusHelper from the type and the mapped status.
        /// </summary>
        public StatusPillViewModel StatusPill
        {
            get { return _statusPill; }
            set { SetProperty(ref _statusPill, value); }
        }
        
        public bool ShowLocationDetails
        {
            get { return _showLocationDetails; }
            set { SetProperty(ref _showLocationDetails, value); }
        }
        
        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }
        
        public string MapImageUrl
        {
            get { return _mapImageUrl; }
            set { SetProperty(ref _mapImageUrl, value); }
        }

        public string OtherPartyName
        {
            get { return _otherPartyName; }
            set { SetProperty(ref _otherPartyName, value); }
        }

        /// <summary>
        /// SetAppointmentWithHeader compares this with the OtherPartyHelper descriptions to choose
        /// between the "with" and "hosted by" wording.
        /// </summary>
        public string OtherPartyDescription
        {
            get { return _otherPartyDescription; }
            set { SetProperty(ref _otherPartyDescription, value); }
        }
        
        public string OtherPartyImageUrl
        {
            get { return _otherPartyImageUrl; }
            set { SetProperty(ref _otherPartyImageUrl, value); }
        }

        public string OtherPartyInitials
        {
            get { return _otherPartyInitials; }
            set { SetProperty(ref _otherPartyInitials, value); }
        }

        /// <summary>
        /// Copied from the OtherPartyHelper result, which also decides whether the call button
        /// applies.
        /// </summary>
        public bool ShowCallOtherParty
        {
            get { return _showCallOtherParty; }
            set { SetProperty(ref _showCallOtherParty, value); }
        }
        
        public bool ShowNavigateToFeedback
        {
            get { return _showNavigateToFeedback; }
            set { SetProperty(ref _showNavigateToFeedback, value); }
        }
        
        /// <summary>
        /// Static map URL from GeneratePropertyImageUrl, rebuilt from the current screen width on
        /// every load.
        /// </summary>
        public string PropertyLocationImageUrl
        {
            get { return _propertyLocationImageUrl; }
            set { SetProperty(ref _propertyLocationImageUrl, value); }
        }
        
        /// <summary>
        /// True for PendingConfirmation and RescheduleRequested statuses.
        /// </summary>
        public bool ShowConfirmAppointment
        {
            get { return _showConfirmAppointment; }
            set { SetProperty(ref _showConfirmAppointment, value); }
        }
        
        public bool ShowManageAppointment
        {
            get { return _showManageAppointment; }
            set { SetProperty(ref _showManageAppointment, value); }
        }
        
        /// <summary>
        /// Set only in Initialize, with valuation or viewing wording.
        /// </summary>
        public string ManageAppointmentHeader
        {
            get { return _manageAppointmentHeader; }
            set { SetProperty(ref _manageAppointmentHeader, value); }
        }
        
        /// <summary>
        /// Holds the Initialize default until SetAppointmentWithHeader replaces it for LPP or owner
        /// descriptions.
        /// </summary>
        public string AppointmentWithHeader
        {
            get { return _appointmentWithHeader; }
            set { SetProperty(ref _appointmentWithHeader, value); }
        }
        
        public string PropertyImageUrl
        {
            get { return _propertyImageUrl; }
            set { SetProperty(ref _propertyImageUrl, value); }
        }

        /// <summary>
        /// True only when PropertyImageUrl has non-whitespace text, so a null or blank URL hides
        /// the image.
        /// </summary>
        public bool ShowPropertyImage
        {
            get { return _showPropertyImage; }
            set { SetProperty(ref _showPropertyImage, value); }
        }
        
        public bool HasRearrangedDateFrom
        {
            get { return _hasRearrangedDateFrom; }
            set { SetProperty(ref _hasRearrangedDateFrom, value); }
        }
        
        public string RearrangedDateFrom
        {
            get { return _rearrangedDateFrom; }
            set { SetProperty(ref _rearrangedDateFrom, value); }
        }
        
        public bool ShowAddEventToCalendar
        {
            get { return _showAddEventToCalendar; }
            set { SetProperty(ref _showAddEventToCalendar, value); }
        }

        /// <summary>
        /// Comes from CheckIsOwnProperty, whereas ShowLocationDetails compares Owner.UserId
        /// directly, so the two use separate ownership tests.
        /// </summary>
        public bool IsLoggedInUserOwner
        {
            get { return _isLoggedInUserOwner; }
            set => SetProperty(ref _isLoggedInUserOwner, value);
        }
        
        /// <summary>
        /// Comes from CheckCanMakeOffer for the signed-in user; the two arrange flags are derived
        /// from it.
        /// </summary>
        public bool ShowMakeOffer
        {
            get { return _showMakeOffer; }
            set => SetProperty(ref _showMakeOffer, value);
        }
        
        public bool ShowArrangeAnotherAppointmentPrimary
        {
            get { return _showArrangeAnotherAppointmentPrimary; }
            set => SetProperty(ref _showArrangeAnotherAppointmentPrimary, value);
        }
        
        public bool ShowArrangeAnotherAppointmentSecondary
        {
            get { return _showArrangeAnotherAppointmentSecondary; }
            set => SetProperty(ref _showArrangeAnotherAppointmentSecondary, value);
        }

        /// <summary>
        /// Set only in Initialize, with "valuation" or "viewing" wording to match the type.
        /// </summary>
        public string ArrangeAnotherAppointmentText
        {
            get { return _arrangeAnotherAppointmentText; }
            set => SetProperty(ref _arrangeAnotherAppointmentText, value);
        }
        
        private bool _showSalesforceTrialManagementMessage;
        /// <summary>
        /// Follows the trial lookup alone, whatever the status, so a valuation whose postcode is in
        /// the trial shows the message even when cancelled.
        /// </summary>
        public bool ShowSalesforceTrialManagementMessage
        {
            get { return _showSalesforceTrialManagementMessage; }
            set => SetProperty(ref _showSalesforceTrialManagementMessage, value);
        }
        
        /// <summary>
        /// True for the ConfirmAttendance and PendingAttendanceConfirmation statuses.
        /// </summary>
        public bool ShowConfirmAttendance
        {
            get { return _hasToConfirmAttendance; }
            set => SetProperty(ref _hasToConfirmAttendance, value);
        }

        #endregion

        public AppointmentDetailsViewModel(IAppointmentsService appointmentsService,
            IGoogleMapsStaticService googleMapsStaticService,
            IReviewController reviewController,
            INotificationsController notificationController,
            IDeviceCalendar deviceCalendar,
            IDateTimeWrapper dateTimeWrapper,
            IUserService userService,
            IViewingNavigator viewingNavigator,
            IValuationNavigator valuationNavigator,
            IPostcodeService postcodeService,
            IViewingService viewingService)
        {
            _appointmentsService = appointmentsService;
            _googleMapsStaticService = googleMapsStaticService;
            _reviewController = reviewController;
            _notificationController = notificationController;
            _deviceCalendar = deviceCalendar;
            _dateTimeWrapper = dateTimeWrapper;
            _userService = userService;
            _viewingNavigator = viewingNavigator;
            _valuationNavigator = valuationNavigator;
            _postcodeService = postcodeService;
            _viewingService = viewingService;

            // Set in the constructor so it is already in place before Initialize runs. LoadData
            // drives IsBusy itself.
            DisableLoadingIndicator = true;
        }

        /// <summary>
        /// The type-based labels are set before LoadData on purpose. UpdateAppointmentHeader and
        /// SetAppointmentWithHeader run later and overwrite them for some statuses and parties;
        /// otherwise these defaults stay.
        /// </summary>
        public override async Task Initialize()
        {
            // OpenDay, like any other type that is not Valuation, takes the viewing labels in the
            // else branch.
            if (AppointmentType == AppointmentType.Valuation)
            {
                PageTitle = "Your Valuation";
                AppointmentHeader = "Valuation date and time";
                ManageAppointmentHeader = "Manage your valuation";
                AppointmentWithHeader = "Valuation with";
                ArrangeAnotherAppointmentText = "Arrange another valuation";
            }
            else
            {
                PageTitle = "Your Viewing";
                AppointmentHeader = "Viewing date and time";
                ManageAppointmentHeader = "Manage your viewing";
                AppointmentWithHeader = "Viewing with";
                ArrangeAnotherAppointmentText = "Arrange another viewing";
            }

            // AppointmentType and AppointmentId must already be set, since both branches above and
            // the load depend on them.
            await LoadData();
            // Runs after LoadData because it needs _appointment. If the load failed, _appointment
            // stays null and nothing is marked as read.
            await MarkNotificationsAsRead();
        }

        private async Task LoadData()
        {
            try
            {
                // Set inside the try so that the finally block clears it on every path, including
                // the early return and the zero-id throw.
                IsBusy = true;

                // A zero id means no booking was passed in. The exception is caught below, so the
                // user sees the same error alert as for a failed request.
                if (AppointmentId==0)
                {
                    throw new InvalidOperationException("Invalid booking id");
                }

                // Any exception from this call falls into the catch below and shows the same
                // alert.
                var response = await _appointmentsService.GetAppointmentDetail(AppointmentId);

                // A response with errors ends the load here. Every flag keeps its previous value,
                // which on first load is false or null, and the labels from Initialize stay.
                if (response.HasErrors())
                {
                    // HasErrors can be true without an Error object. The exception is only tracked
                    // when one exists, but the alert is always shown.
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error,
                            EventAreaTypes.Appointments,
                            subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(LoadData),
                            errorDetails: "Response", 
                            additionalData: AppGlobals.ToDictionary(debugOnly: true));
                    }
                    
                    _messageDialog.ErrorAlert(AppointmentsErrorMessage);
                    return;
                }

                // A null anywhere along this chain throws NullReferenceException, which the catch
                // turns into the same alert; _appointment is then left unchanged.
                _appointment = response.Content.Data.User.Appointment;
                // The displayed status depends on the appointment type as well as the raw status,
                // so the same raw value can map differently for valuations and viewings.
                _appointmentStatus = AppointmentStatusHelper.GetStatus(AppointmentType, _appointment.Status);

                // Awaited before the flags are set because ShowManageAppointment and
                // ShowSalesforceTrialManagementMessage both depend on the result.
                var salesforceTrialStatus = await IsAppointmentInSalesforceTrial();

                // Resolved from the container on each load rather than injected. Date and
                // RearrangedDateFrom share it and use the same format.
                var dateFormatter = IoC.Container.Get<IDateFormatter>();
                Date = dateFormatter.ToString(_appointment.StartTime, DateTimeFormat.ShortTimeStampInNativePhoneTimeZone);

                StatusPill = AppointmentStatusHelper.GetStatusPill(AppointmentType, _appointmentStatus);
                Address = _appointment.Property.Address.FullAddress;

                // The map and directions are only shown to the party who does not own the
                // property.
                ShowLocationDetails = _appointment.Property.Owner.UserId !=  _userService.UserModel.Id;
                // Both checks read _appointmentStatus, which is derived above.
                HasRearrangedDateFrom = CheckHasRearrangedDate();
                ShowConfirmAttendance = CheckHasToConfirmAttendance();
                // Formatted even when there is no rearranged date. Whether it appears is decided
                // by HasRearrangedDateFrom.
                RearrangedDateFrom = dateFormatter.ToString(_appointment.RearrangedDateFrom, DateTimeFormat.ShortTimeStampInNativePhoneTimeZone);

                PropertyLocationImageUrl = GeneratePropertyImageUrl(_appointment.Property);
                // For a manageable status, the manage buttons and the trial message are mutually
                // exclusive. An appointment in the trial shows the message and the call option
                // instead.
                ShowManageAppointment = (CheckCanManageAppointment(_appointmentStatus) && !salesforceTrialStatus);
                // For a non-valuation this is always false, because the trial check returns false
                // without a lookup.
                ShowSalesforceTrialManagementMessage = salesforceTrialStatus;
                // Traced for a valuation not in the trial: PendingConfirmation gives manage true
                // and confirm true; RescheduleRequested gives manage false and confirm true;
                // ReschedulePendingConfirmation gives manage true and confirm false.
                ShowConfirmAppointment = CheckCanConfirmAppointment(_appointmentStatus);

                PropertyImageUrl = _appointment.Property.PrimaryImageUrl;
                ShowPropertyImage = !string.IsNullOrWhiteSpace(PropertyImageUrl);
                
                // Reads _appointmentStatus, so it must stay after the status is derived above.
                ShowAddEventToCalendar = ShowAddEventToCalendarButton();

                // Must be set before UpdateAppointmentHeader and CheckCanNavigateToFeedback, which
                // both read IsLoggedInUserOwner.
                IsLoggedInUserOwner = _appointment.CheckIsOwnProperty(_userService.UserModel.Id);

                // Cancelled and attendance statuses overwrite AppointmentHeader here; other
                // statuses keep the Initialize label.
                UpdateAppointmentHeader();
                ShowNavigateToFeedback = CheckCanNavigateToFeedback();
                // Set before the two arrange flags, which read ShowMakeOffer through its property.
                // Traced: offer and arrange allowed gives primary false and secondary true; offer
                // not allowed but arrange allowed gives primary true and secondary false; arrange
                // not allowed gives both false.
                ShowMakeOffer = _appointment.CheckCanMakeOffer(_userService.UserModel.Id);
                // Primary and secondary are never both true. The primary button shows only when
                // there is no offer button; the secondary shows only alongside it.
                ShowArrangeAnotherAppointmentPrimary = !ShowMakeOffer && _appointment.CheckCanArrangeNewAppointment(_userService.UserModel.Id);
                ShowArrangeAnotherAppointmentSecondary = ShowMakeOffer && _appointment.CheckCanArrangeNewAppointment(_userService.UserModel.Id);

                // Kept last because it overwrites AppointmentWithHeader, which Initialize set to a
                // default.
                SetOtherPartyDetails();
                
            }
            catch (Exception e)
            {
                // Catches every exception from the try, including the zero-id throw, null chains
                // and the service call, and tracks it before showing one alert.
                _eventTrackerService.TrackException(e,
                    EventAreaTypes.Appointments, 
                    subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(LoadData),
                    errorDetails: "Response", 
                    additionalData: AppGlobals.ToDictionary(debugOnly: true));

                _messageDialog.ErrorAlert(AppointmentsErrorMessage);
            }

            finally
            {
                IsBusy = false;
            }
        }
        
        private async Task ViewingAttended()
        {
            try
            {
                // Demo mode returns before the loading dialog is shown, yet the finally block
                // still calls HideLoadingDialog on that path.
                if (CheckDemoMode())
                    return;
                
                _messageDialog.ShowLoadingDialog(message: "Loading...");
                var extraProperties = new Dictionary<string, string>
                {
                    { "AppointmentId", _appointmentId.ToString()}
                };
                // Tracked before the request, so the event is recorded even when the call fails.
                _eventTrackerService.TrackEvent("ViewingMarkedAsAttended", extraProperties);
                var model = new MarkAttendedRequestModel()
                {
                    BookingId = _appointmentId,
                    Attended = true
                };

                // Failure is judged by the status code. The toast and HandleServiceException
                // report it, and the screen stays open.
                var response = await _viewingService.MarkViewingAttendance(model);
                if (!response.IsSuccessStatusCode)
                {
                    _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
                    ErrorHandler.HandleServiceException(response.Error);
                    return;
                }
                // Published before navigating back so that listening screens refresh with the new
                // attendance state.
                _appMessagingCenter.PublishViewingAttendanceUpdatedMessage(this);
                // Goes back one view only after a successful update and the published message.
                _navigationService.GoBackView(1);
            }
            catch (NullReferenceException e)
            {
                // Only NullReferenceException is handled here. Other exception types leave the
                // command after the finally block hides the dialog.
                _eventTrackerService.TrackException(e,
                    EventAreaTypes.Appointments, 
                    subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(LoadData),
                    errorDetails: "Response", 
                    additionalData: AppGlobals.ToDictionary(debugOnly: true));

                _messageDialog.ErrorAlert(AppointmentsErrorMessage);
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        private async Task ViewingNotAttended()
        {
            try
            {
                // Demo mode returns before the loading dialog is shown, yet the finally block
                // still calls HideLoadingDialog on that path.
                if (CheckDemoMode())
                    return;
                
                _messageDialog.ShowLoadingDialog(message: "Loading...");
                var extraProperties = new Dictionary<string, string>
                {
                    { "AppointmentId", _appointmentId.ToString()}
                };
                _eventTrackerService.TrackEvent("ViewingMarkedAsNotAttended", extraProperties);

                // Same request shape as ViewingAttended but with Attended false; the two methods
                // must change together if the request model changes.
                var model = new MarkAttendedRequestModel()
                {
                    BookingId=_appointmentId,
                    Attended=false
                };

                var response = await _viewingService.MarkViewingAttendance(model);
                if (!response.IsSuccessStatusCode)
                {
                    _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
                    ErrorHandler.HandleServiceException(response.Error);
                    return;
                }

                // Published before navigating back so that listening screens refresh with the new
                // attendance state.
                _appMessagingCenter.PublishViewingAttendanceUpdatedMessage(this);
                _navigationService.GoBackView(1);
            }
            catch (NullReferenceException e)
            {
                _eventTrackerService.TrackException(e,
                    EventAreaTypes.Appointments, 
                    subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(LoadData),
                    errorDetails: "Response", 
                    additionalData: AppGlobals.ToDictionary(debugOnly: true));

                _messageDialog.ErrorAlert(AppointmentsErrorMessage);
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }
        
        /// <summary>
        /// Builds a static map image URL centred on the property, with a marker pin at the same
        /// point.
        /// </summary>
        private string GeneratePropertyImageUrl(AppointmentsDetailResponse.Property property)
        {
            // The height is derived from this width, so the map follows the screen's proportions
            // at every width.
            var screenWidth = _deviceService.ScreenWidth;
            // The image is half as tall as it is wide. For example, a width of 375 gives 375x188,
            // because Math.Round rounds 187.5 to the even value 188.
            var screenHeight = screenWidth / 2;
            
            var imageSize = $"{(int)Math.Round(screenWidth)}x{(int)Math.Round(screenHeight)}";
            // The same coordinates are passed as both the map centre and the marker position, at
            // zoom level 15.
            var location = $"{property.Address.Latitude},{property.Address.Longitude}";

            // The API key comes from SiteConfig and the pin image from AppResources;
            // GetStaticImageUrl combines them with the location, zoom and size.
            var imageUrl = _googleMapsStaticService
                .GetStaticImageUrl(location,
                    location,
                    15,
                    imageSize,
                    SiteConfig.GoogleAPIKey,
                    markerUrl: AppResources.MapMarkerPinUrl);

            return imageUrl;
        }

        private async Task GetDirections()
        {
            // Tracked before the try, so the event fires even when opening the map fails.
            _eventTrackerService.TrackEvent("AptDetail_GetDirections");
            
            try
            {
                // Throws if the load failed and _appointment is null. The bare catch below turns
                // any failure into the toast.
                var address = _appointment.Property.Address;
                // Passes the coordinates and the full address to the device map.
                await _deviceService.OpenMap(address.Latitude, address.Longitude, address.FullAddress);
            }
            catch
            {
                 _messageDialog.ShowToast("Couldn't open map");
            }
        }

        private void AddEventToCalendar()
        {
            // Guard for when the command runs while the button is hidden, for example for a past
            // or unconfirmed appointment.
            if (ShowAddEventToCalendar == false)
            {
                return;
            }

            _eventTrackerService.TrackEvent("AptDetail_AddToCalendar");

            var subject = string.Empty;
            var body = string.Empty;

            // Matched case-insensitively. An unrecognised type leaves the subject and body empty
            // but still adds the event; a null Typename throws.
            switch (_appointment.Typename.ToLower())
            {
                // For example, a Typename of "VirtualValuation" lowers to "virtualvaluation" and
                // takes the last case, while "OpenDay" lowers to "openday".
                case "valuation":
                    subject = "Valuation with Dranono";
                    // OtherPartyName is set by SetOtherPartyDetails at the end of LoadData, so it
                    // is filled only after a complete load.
                    body = $"You have a valuation with {OtherPartyName}.";
                    break;
                    
                case "viewing":
                    subject = "Dranono viewing";
                    body = $"You have a viewing with {OtherPartyName}.";
                    break;
                    
                case "openday":
                    subject = "Dranono open day";
                    // Open days reuse the viewing wording in the body.
                    body = $"You have a viewing with {OtherPartyName}.";
                    break;
                    
                case "virtualvaluation":
                    subject = "Virtual Valuation with Dranono";
                    body = $"You have a virtual valuation with {OtherPartyName}.";
                    break;
            }

            // The location is the bound Address string, and the times are the raw StartTime and
            // EndTime from the appointment.
            _deviceCalendar.AddEvent(subject, body, Address, _appointment.StartTime, _appointment.EndTime);
        }

        private bool ShowAddEventToCalendarButton()
        {
            // Only confirmed appointments that have not yet started qualify. StartTime is compared
            // with UtcNow, so it is treated as UTC here.
            if (_appointmentStatus != AppointmentStatus.Confirmed || _appointment.StartTime < _dateTimeWrapper.UtcNow)
            {
                return false;
            }

            return true;
        }

        private bool CheckCanManageAppointment(AppointmentStatus appointmentStatus)
        {
            // ReschedulePendingConfirmation counts as manageable but RescheduleRequested does not;
            // CheckCanConfirmAppointment splits these two the other way.
            return appointmentStatus == AppointmentStatus.PendingConfirmation ||
                   appointmentStatus == AppointmentStatus.Confirmed ||
                   appointmentStatus == AppointmentStatus.ReschedulePendingConfirmation;
        }

        private bool CheckCanConfirmAppointment(AppointmentStatus appointmentStatus)
        {
            return appointmentStatus == AppointmentStatus.PendingConfirmation ||
                   appointmentStatus == AppointmentStatus.RescheduleRequested;
        }

        private bool CheckHasRearrangedDate()
        {
            // MinValue means no rearranged date was provided, so nothing is shown even for
            // reschedule statuses.
            return _appointment.RearrangedDateFrom != DateTime.MinValue &&
                   (_appointmentStatus == AppointmentStatus.ReschedulePendingConfirmation ||
                    _appointmentStatus == AppointmentStatus.RescheduleRequested);
        }

        private bool CheckHasToConfirmAttendance()
        {
            // These are the same two statuses that UpdateAppointmentHeader turns into the
            // attendance question.
            return _appointmentStatus == AppointmentStatus.ConfirmAttendance ||
                   _appointmentStatus == AppointmentStatus.PendingAttendanceConfirmation;
        }

        private bool CheckCanNavigateToFeedback()
        {
            // A FeedbackId of zero means there is no feedback yet. Only the owner can navigate to
            // it.
            return IsLoggedInUserOwner && _appointment.FeedbackId != 0;
        }

        private void SetOtherPartyDetails()
        {
            // Sets the id, name, description, initials, phone and call flag of whichever party is
            // not the signed-in user.
            var result = OtherPartyHelper.CalculateOtherParty(AppointmentType, _userService.UserModel.Id, _appointment, SiteConfig.EnableOPsModelChange);
            
            // The id and phone number go to private fields for MessageOtherParty and
            // CallOtherParty; the rest go to bound properties.
            _otherPartyId = result.OtherPartyId;
            OtherPartyName = result.OtherPartyName;
            OtherPartyDescription = result.OtherPartyDescription;
            OtherPartyInitials = result.OtherPartyInitials;
            ShowCallOtherParty = result.ShowCallOtherParty;
            _otherPartyPhoneNumber = result.OtherPartyPhoneNumber;

            // Must run after OtherPartyDescription is assigned above, because it compares that
            // value.
            SetAppointmentWithHeader();
        }

        /// <summary>
        /// Only the LPP and owner descriptions change the header. Any other description keeps the
        /// default from Initialize, and a null description throws.
        /// </summary>
        void SetAppointmentWithHeader()
        {
            if (AppointmentType == AppointmentType.Valuation)
            {
                if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
                {
                    AppointmentWithHeader = "Valuation with";
                    return;
                }

                // For example, a valuation whose other party has the owner description gets
                // "Valuation hosted by".
                if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
                {
                    AppointmentWithHeader = "Valuation hosted by";
                    return;
                }
            }
            else
            {
                // For viewings and open days the same two descriptions give "Viewing with" and
                // "Viewing hosted by".
                if (OtherPartyDescription.Equals(OtherPartyHelper.LppDescription))
                {
                    AppointmentWithHeader = "Viewing with";
                    return;
                }
                
                if (OtherPartyDescription.Equals(OtherPartyHelper.OwnerDescription))
                {
                    AppointmentWithHeader = "Viewing hosted by";
                    return;
                }
            }
        }
        
        private async Task MarkNotificationsAsRead()
        {
            try
            {
                if (_appointment != null)
                {
                    // Only viewings and open days have notifications marked here. Valuations are
                    // skipped.
                    if (AppointmentType == AppointmentType.Viewing || AppointmentType == AppointmentType.OpenDay)
                    {
                        // Uses the property id and appointment id from the loaded appointment.
                        await _notificationController.FindUnreadViewingNotificationsAndMarkAsRead(_appointment.Property.Id, _appointment.Id);
                    }
                }
            }
            catch (Exception e)
            {
                // Failure is only tracked. The screen stays usable because marking notifications
                // is secondary to showing the appointment.
                _eventTrackerService.TrackException(e, EventAreaTypes.Appointments,
                    subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(MarkNotificationsAsRead));
            }
        }

        private async Task RescheduleAppointment()
        {
            // Demo mode stops here, before any tracking or navigation.
            if (CheckDemoMode())
                return;
            
            // Viewing and OpenDay go to RescheduleViewing; every other type, Valuation included,
            // goes to RescheduleValuation.
            if (AppointmentType == AppointmentType.Viewing || AppointmentType == AppointmentType.OpenDay)
            {
                await RescheduleViewing();
            }
            else
            {
                await RescheduleValuation();
            }
        }

        private async Task RescheduleViewing()
        {
            // Only the tracked event name differs between these branches. Both navigate to the
            // same reschedule screen.
            if (_appointmentStatus == AppointmentStatus.PendingConfirmation ||
                _appointmentStatus == AppointmentStatus.RescheduleRequested)
            {
                _eventTrackerService.TrackEvent("AptDetail_RescheduleRequestedViewing");
            }
            else
            {
                // Every other status, such as Confirmed or ReschedulePendingConfirmation, is
                // tracked as a confirmed reschedule.
                _eventTrackerService.TrackEvent("AptDetail_RescheduleConfirmedViewing");
            }

            await NavigateToReschedule();
        }

        private async Task RescheduleValuation()
        {
            // Same status split as RescheduleViewing, but with valuation event names.
            if (_appointmentStatus == AppointmentStatus.PendingConfirmation || 
                _appointmentStatus == AppointmentStatus.RescheduleRequested)
            {
                _eventTrackerService.TrackEvent("AptDetail_RescheduleRequestedVal");
            }
            else
            {
                _eventTrackerService.TrackEvent("AptDetail_RescheduleConfirmedVal");
            }

            await NavigateToReschedule();
        }

        private async Task NavigateToReschedule()
        {
            // The reschedule screen receives the already-loaded appointment, so it does not need
            // to fetch it again.
            var parameters = new Dictionary<string, object>
            {
                { nameof(AppointmentId), AppointmentId },
                { nameof(AppointmentType), AppointmentType},
                { nameof(Appointment), _appointment}
            };

            await _navigationService.Navigate<RescheduleAppointmentViewModel>(parameters);
        }
        
        private async Task CancelAppointment()
        {
            if (CheckDemoMode())
                return;

            // As with rescheduling, any type other than Viewing or OpenDay takes the valuation
            // branch.
            if (AppointmentType == AppointmentType.Viewing || AppointmentType == AppointmentType.OpenDay)
            {
                await CancelViewing();
            }
            else
            {
                await CancelValuation();
            }
        }

        private async Task CancelViewing()
        {
            // Only the tracked event name differs between these branches. Both start the same
            // cancel flow.
            if (_appointmentStatus == AppointmentStatus.PendingConfirmation ||
                _appointmentStatus == AppointmentStatus.RescheduleRequested)
            {
                _eventTrackerService.TrackEvent("AptDetail_CancelRequestedViewing");
            }
            else
            {
                _eventTrackerService.TrackEvent("AptDetail_CancelConfirmedViewing");
            }

            await StartCancelFlow();
        }

        private async Task CancelValuation()
        {
            // Same status split as CancelViewing, but with valuation event names.
            if (_appointmentStatus == AppointmentStatus.PendingConfirmation ||
                _appointmentStatus == AppointmentStatus.RescheduleRequested)
            {
                _eventTrackerService.TrackEvent("AptDetail_CancelRequestedVal");
            }
            else
            {
                _eventTrackerService.TrackEvent("AptDetail_CancelConfirmedVal");
            }

            await StartCancelFlow();
        }

        private async Task StartCancelFlow()
        {
             // Same three parameters as NavigateToReschedule, sent to the cancel-reason screen
             // instead.
             var parameters = new Dictionary<string, object>
             {
                { nameof(AppointmentId), AppointmentId },
                { nameof(AppointmentType), AppointmentType},
                { nameof(Appointment), _appointment}
             };
            await _navigationService.Navigate<CancelAppointmentReasonViewModel>(parameters);
        }
        
        /// <summary>
        /// Shows the alert and returns the flag, so callers can exit with a single check.
        /// </summary>
        private bool CheckDemoMode()
        {
            // Reads AppGlobals.EnableDemoMode for both the alert and the return value.
            if (AppGlobals.EnableDemoMode)
                _messageDialog.ErrorAlert("This functionality is not supported in demo mode.");
            return AppGlobals.EnableDemoMode;
        }

        private async Task ConfirmAppointment()
        {
            // Demo mode returns before tracking, so blocked attempts record no accept event.
            if (CheckDemoMode())
                return;
            if (AppointmentType == AppointmentType.Valuation)
            {
                _eventTrackerService.TrackEvent("AptDetail_AcceptRequestedVal");
            }
            else
            {
                _eventTrackerService.TrackEvent("AptDetail_AcceptRequestedViewing");
            }
            try
            {
                // Shown inside the try, so the finally hides it on every later path, including the
                // error return.
                _messageDialog.ShowLoadingDialog(message: "Loading...");
                var response = await _appointmentsService.ConfirmAppointment(AppointmentId);

                // On errors the toast and service handler run and the screen stays open, so the
                // user can try again.
                if (response.HasErrors())
                {
                    _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
                    ErrorHandler.HandleServiceException(response.Error);
                    return;
                }
                
                // A review is requested only after accepting a viewing or open day, not a
                // valuation.
                if (AppointmentType == AppointmentType.Viewing || AppointmentType==AppointmentType.OpenDay)
                {
                    // Order here: publish, go back, then request a review; the valuation branch
                    // publishes a different message and asks for no review.
                    _appMessagingCenter.PublishViewingAcceptedMessage(this);
                    _navigationService.GoBackView(1);
                    _reviewController.RequestReview(ReviewType.AfterAcceptingViewing);
                }
                else
                {
                    _appMessagingCenter.PublishUpcomingValuationsUpdatedMessage(this);
                    _navigationService.GoBackView(1);
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from the service call or from navigation, goes to
                // HandleUnexpectedError with the class and method names.
                ErrorHandler.HandleUnexpectedError(
                    nameof(AppointmentDetailsViewModel),
                    nameof(ConfirmAppointment),
                    e.Message,
                    e);
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }
        
        private async Task MessageOtherParty()
        {
            // Guards against the case where the load failed and there is nothing to message about.
            if (_appointment?.Property == null) return;
            
            _eventTrackerService.TrackEvent("AptDetail_MessageOtherParty");

            // PropertyAddress and OtherPartyName come from properties filled by LoadData, and
            // OtherPartyId from the field set by SetOtherPartyDetails.
            var parameters = new Dictionary<string, object>
            {
                { "PropertyId", _appointment.Property.Id },
                { "PropertyAddress", Address },
                { nameof(OtherPartyName), OtherPartyName },
                { "OtherPartyId", _otherPartyId }
            };

            await _navigationService.Navigate<ChatViewModel>(parameters);
        }
        
        private void CallOtherParty()
        {
            // Demo mode blocks the dialer and records no call event.
            if (CheckDemoMode())
                return;
            _eventTrackerService.TrackEvent("AptDetail_CallOtherParty");
            // The number may be null when the other party has no phone number. ShowCallOtherParty
            // controls whether this can be reached.
            _deviceService.OpenPhoneDialer(_otherPartyPhoneNumber);
        }
        
        private async Task ShowAdvert()
        {
            try
            {
                _eventTrackerService.TrackEvent("AptDetail_NavigateToPropertyAdvert");

                // Built inside the try, so a null _appointment throws here and ends in the toast
                // below.
                var parameters = new Dictionary<string, object>
                {
                    { "PropertyId", _appointment.Property.Id }
                };

                await _navigationService.Navigate<PropertyDetailsViewModel>(parameters);
            }
            catch (Exception exception)
            {
                // Tracked with an empty property dictionary, not the area-based overload used by
                // the other handlers.
                _eventTrackerService.TrackException(exception, new Dictionary<string,string>());
                _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
            }
        }

        private async Task NavigateToFeedback()
        {
            // Reads _appointment without a null check, so it needs a successful load; any
            // exception here leaves the method.
            _eventTrackerService.TrackEvent("AptDetail_NavigateToFeedback");
            // Opens the feedback list on the MyProperty tab and passes this appointment's
            // FeedbackId and property id as the initial values.
            var parameters = new Dictionary<string, object>
            {
                { nameof(FeedbackListViewModel.SelectedTabIndex), FeedbackListViewModel.TabIndexes.MyProperty },
                { nameof(FeedbackListViewModel.InitialFeedbackId), _appointment.FeedbackId },
                { nameof(FeedbackListViewModel.InitialPropertyId), _appointment.Property.Id }
            };

            await _navigationService.Navigate<FeedbackListViewModel>(parameters);
        }

        private async Task MakeOffer()
        {
            // Tracked before the try, so it is recorded even when navigation fails.
            _eventTrackerService.TrackEvent("AppointmentsDetail_MakeOffer_WebView");

            try
            {
                // The whole loaded appointment goes to the navigator.
                await _viewingNavigator.NavigateToMakeOffer(_appointment);
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, 
                    EventAreaTypes.Appointments,
                    subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(MakeOffer),
                    errorDetails: "Response",
                    additionalData: AppGlobals.ToDictionary(debugOnly: true));
                
                _messageDialog.ErrorAlert(MakeOfferErrorMessage);
            }
        }

        private async Task ArrangeNewAppointment()
        {
            // Valuation goes to ArrangeNewValuation; every other type, OpenDay included, goes to
            // ArrangeNewViewing.
            if (AppointmentType == AppointmentType.Valuation)
            {
                await ArrangeNewValuation();
            }
            else
            {
                await ArrangeNewViewing();
            }
        }

        private async Task ArrangeNewValuation()
        {
            _eventTrackerService.TrackEvent("AptDetail_NewValuation");

            try
            {
                // Takes no appointment data, unlike ArrangeNewViewing.
                await _valuationNavigator.NavigateToNewValuation();
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex,
                    EventAreaTypes.Appointments,
                    subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(ArrangeNewValuation),
                    errorDetails: "Response",
                    additionalData: AppGlobals.ToDictionary(debugOnly: true));

                _messageDialog.ErrorAlert(ArrangeNewAppointmentErrorMessage);
            }
        }

        private async Task ArrangeNewViewing()
        {
            _eventTrackerService.TrackEvent("AptDetail_NewViewing");
            
            try
            {
                // Gets the loaded appointment, so the new viewing flow starts from this property.
                await _viewingNavigator.NavigateToArrangeNewViewing(_appointment);
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex,
                    EventAreaTypes.Appointments,
                    subArea: nameof(AppointmentDetailsViewModel) + "." + nameof(ArrangeNewViewing),
                    errorDetails: "Response",
                    additionalData: AppGlobals.ToDictionary(debugOnly: true));

                _messageDialog.ErrorAlert(ArrangeNewAppointmentErrorMessage);
            }
        }

        /// <summary>
        /// Overrides the Initialize header only for cancelled and attendance-related statuses. The
        /// wording depends on whether the user is the owner, so IsLoggedInUserOwner must already be
        /// set.
        /// </summary>
        private void UpdateAppointmentHeader()
        {
            // Statuses not matched by any branch below leave AppointmentHeader as it was.
            if (_appointmentStatus == AppointmentStatus.Cancelled)
            {
                // Reads the backing field, which holds the same value as AppointmentType.
                if (_appointmentType == AppointmentType.Valuation)
                {
                    AppointmentHeader = "This valuation was cancelled.";
                }
                else
                {
                    AppointmentHeader = "This viewing was cancelled.";
                }
            }
            else if (_appointmentStatus == AppointmentStatus.ConfirmAttendance ||
                    _appointmentStatus == AppointmentStatus.PendingAttendanceConfirmation)
            {
                // The attendance wording always says viewing, whatever the type. For example, an
                // owner with PendingAttendanceConfirmation gets "Did the buyer attend this
                // viewing?".
                if (IsLoggedInUserOwner)
                {
                    AppointmentHeader = "Did the buyer attend this viewing?";
                }
                else
                {
                    AppointmentHeader = "Did you attend this viewing?";
                }
            }
            else if (_appointmentStatus == AppointmentStatus.Unattended)
            {
                if (IsLoggedInUserOwner)
                {
                    AppointmentHeader = "The buyer didn’t attend this viewing.";
                }
                else
                {
                    AppointmentHeader = "You didn’t attend this viewing.";
                }
            }
            else if (_appointmentStatus == AppointmentStatus.Attended)
            {
                if (IsLoggedInUserOwner)
                {
                    AppointmentHeader = "The buyer attended this viewing.";
                }
                else
                {
                    AppointmentHeader = "You attended this viewing.";
                }
            }
        }

        /// <summary>
        /// Only valuations are checked against the postcode's diary management trial. An
        /// unsuccessful response, empty content or an exception all count as not in the trial.
        /// </summary>
        private async Task<bool> IsAppointmentInSalesforceTrial()
        {
            var result = false;
            
            // Other types skip the lookup and return the initial false.
            if (AppointmentType == AppointmentType.Valuation)
            {
                try
                {
                    // Needs _appointment, so LoadData calls this only after assigning it. Traced:
                    // a success with IsInDiaryManagementTrial true gives true; a failed status or
                    // null content gives false; a thrown exception, including a null Property,
                    // gives false.
                    var getPostcode = await _postcodeService.Search(_appointment.Property.Address.Postcode);

                    if (getPostcode.IsSuccessStatusCode && getPostcode.Content != null)
                    {
                      result = getPostcode.Content.IsInDiaryManagementTrial;
                    }
                }
                catch (Exception e)
                {
                    _eventTrackerService.TrackException(e,
                        EventAreaTypes.Appointments,
                        subArea: nameof(IsAppointmentInSalesforceTrial));
                    
                    return false;
                }
            }

            return result;
        }
        

        private async Task CallManageAppointment()
        {
            // Fixed number, dialled for appointments in the trial. The event is tracked after the
            // dialer opens.
            await _deviceService.OpenUri(new Uri("tel:01632960000"));
            _eventTrackerService.TrackEvent("AptDetail_SalesforceManageCall");
        }
    }
}
