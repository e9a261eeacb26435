/*
 * Holds one row of the appointments list, built from a GraphQL appointment node and the logged-in
 * user's id. The constructor rejects a zero id and maps the node's type name and status through
 * helpers to a type, status and status pill. It also formats the start time with an IDateFormatter
 * taken from the IoC container and picks which party's name to show. ShowDateHeader starts true
 * and is recomputed by AppointmentsBaseViewModel after each load.
 */
using System;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class AppointmentsListItemViewModel : ObservableObject
    {
        private StatusPillViewModel _statusPill;
        private DateTime _date;
        private string _formattedDate;
        private string _formattedTime;
        private bool _showDateHeader;
        private int _propertyId;
        private string _address;
        private string _otherPartyName;
        private AppointmentType _itemType;
        private AppointmentStatus _appointmentStatus;
        private int _agentId;
        private int _bookingId;
               
        /// <summary>
        /// Leaves every field at its default, with no id check and no formatting.
        /// </summary>
        public AppointmentsListItemViewModel()
        {
        }
        
        public AppointmentsListItemViewModel(AppointmentsListResponse.Node appointment, int loggedInUserId)
        {
            // Construction fails on a zero id. Inside LoadData, the exception goes to its catch,
            // which shows the error alert; items added before it stay in the list.
            if (appointment.Id == 0)
            {
                throw new InvalidOperationException("Invalid booking id");
            }
            
            BookingId = appointment.Id;
            // ItemType is set first because the status and pill lookups both take it as input.
            ItemType = AppointmentTypeHelper.GetType(appointment.Typename);
            AppointmentStatus = AppointmentStatusHelper.GetStatus(ItemType, appointment.Status);
            StatusPill = AppointmentStatusHelper.GetStatusPill(ItemType, AppointmentStatus);
            Date = appointment.StartTime;
            // Provisional; SetItemFlags recomputes it once the item is in the list.
            ShowDateHeader = true;
            Address = appointment.Property.Address.FullAddress;

            // Resolved from the container on each construction rather than injected.
            var dateService = IoC.Container.Get<IDateFormatter>();
            FormattedTime = dateService.ToString(Date, DateTimeFormat.Time);
            FormattedDate = dateService.ToString(Date, DateTimeFormat.DateMarker);
            PropertyId = appointment.Property.Id;
            AgentId = appointment.Property.Expert.UserId;

            // If the logged-in user made the request, the responder is the other party; otherwise
            // it is the requester. For example, user 7 as requester sees the responder's full
            // name, and user 7 as responder sees the requester's.
            if (loggedInUserId == appointment.Requester.UserId)
            {
                OtherPartyName = appointment.Responder.Contact.Fullname;
            }
            else
            {
                OtherPartyName = appointment.Requester.Contact.Fullname;
            }
        }

        public StatusPillViewModel StatusPill
        {
            get => _statusPill;
            set => SetProperty(ref _statusPill, value);
        }

        public DateTime Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }
        
        public string FormattedDate
        {
            get => _formattedDate;
            set => SetProperty(ref _formattedDate, value);
        }

        public string FormattedTime
        {
            get => _formattedTime;
            set => SetProperty(ref _formattedTime, value);
        }

        public bool ShowDateHeader
        {
            get => _showDateHeader;
            set => SetProperty(ref _showDateHeader, value);
        }

        public int PropertyId
        {
            get => _propertyId;
            set => SetProperty(ref _propertyId, value);
        }
        
        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public string OtherPartyName
        {
            get => _otherPartyName;
            set => SetProperty(ref _otherPartyName, value);
        }

        public AppointmentType ItemType
        {
            get => _itemType;
            set => SetProperty(ref _itemType, value);
        }
        
        public AppointmentStatus AppointmentStatus
        {
            get => _appointmentStatus;
            set => SetProperty(ref _appointmentStatus, value);
        }
        
        public int AgentId
        {
            get => _agentId;
            set => SetProperty(ref _agentId, value);
        }
        
        public int BookingId
        {
            get => _bookingId;
            set => SetProperty(ref _bookingId, value);
        }
    }
}
