/*
 * Holds one appointment with its viewer and property owner, and derives display text from it.
 * Start and end times are converted through the property's time zone into 24-hour strings, and the
 * ownership flags compare who made the appointment with the owner.
 */
namespace Dranono.Mobile.Services.Valuations.Models.Domain
{
    using System;
    using Common.Enums;
    using Common.Extensions;
    using Common.Formatters;
    using Common.Models;

    public class AppointmentModel
    {
        public int Id { get; set; }

        public int? PropertyId { get; set; }

        public string ListingId { get; set; }

        public EventType EventType { get; set; }

        public DateTime EventStart { get; set; }

        public DateTime EventEnd { get; set; }

        public int AppointmentMadeBy { get; set; }

        public int AppointmentMadeWith { get; set; }

        public bool AppointmentConfirmed { get; set; }

        public string Address { get; set; }

        public bool AccompaniedViewing { get; set; }

        public int UserId { get; set; }

        public string Forename { get; set; }

        public string Surname { get; set; }

        public string Telephone { get; set; }

        public int OwnerUserId { get; set; }

        public string OwnerForename { get; set; }

        public string OwnerSurname { get; set; }

        public string OwnerTelephone { get; set; }

        public bool ToLet { get; set; }

        public IanaTimeZone PropertyTimeZone { get; set; }

        public Guid? LockBoxReferenceGuid { get; set; }

        public Guid? LockBoxId { get; set; }

        public Guid? AppointmentReference { get; set; }

        /// <summary>
        /// Each read recomputes from EventStart or EventEnd and PropertyTimeZone, so changing
        /// either one changes every derived time string.
        /// </summary>
        public DateTimeExtended StartTimeExtended => EventStart.GetDateTimeExtended(PropertyTimeZone);

        public DateTimeExtended EndTimeExtended => EventEnd.GetDateTimeExtended(PropertyTimeZone);

        /// <summary>
        /// Null parts concatenate as empty, so a missing Forename yields a leading space before
        /// Surname.
        /// </summary>
        public string ViewersName => Forename + @" " + Surname;

        public string EventTimeStart => StartTimeExtended.ToString(Common.Enums.DateTimeFormat.Time24_NoAMPM, DateFormatStyle.Simple);

        public string EventTimeEnd => EndTimeExtended.ToString(Common.Enums.DateTimeFormat.Time24_NoAMPM, DateFormatStyle.Simple);

        public string EventStartToEnd => EventTimeStart + @" - " + EventTimeEnd;

        public bool UserCreated => AppointmentMadeBy == OwnerUserId;

        /// <summary>
        /// True only when someone other than the owner made the appointment and it is still
        /// unconfirmed. For example, MadeBy 5, OwnerUserId 7 and unconfirmed give UserCreated false
        /// and this true.
        /// </summary>
        public bool UserNeedsToConfirm => !UserCreated && !AppointmentConfirmed;
    }
}
