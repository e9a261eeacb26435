/*
 * Describes a calendar event at a property, with the other party held in EventWith, and derives
 * the time range and viewer-name strings for display.
 */
namespace Dranono.Mobile.Services.Valuations.Models.Domain
{
    using System;
    using System.Collections.Generic;
    using Common.Enums;
    using Common.Extensions;
    using Viewings.Models.Domain;

    public class EventDetails
    {
        public int EventId { get; set; }

        public int PropertyId { get; set; }

        public string ListingId { get; set; }

        public IanaTimeZone PropertyTimeZone { get; set; }

        public string Address { get; set; }

        public DateTime EventStart { get; set; }

        public DateTime EventEnd { get; set; }

        public bool IsOwnProperty { get; set; }

        public int UserIdTo { get; set; }

        public int UserIdBy { get; set; }

        public EventWith EventWith { get; set; }

        public string EventWithRole { get; set; }

        public string Type { get; set; }

        public bool ToLet { get; set; }

        public IList<CalendarDate> Dates { get; set; }

        public Guid? AppointmentReference { get; set; }

        /// <summary>
        /// Formats EventStart and EventEnd as stored, using the hours-and-minutes pattern. Unlike
        /// AppointmentModel, PropertyTimeZone is not applied, so the text shows the stored clock
        /// time.
        /// </summary>
        public string EventTimeStart => new System.Text.StringBuilder(EventStart.ToString(DateTimeFormat.HoursAndMinutes.ToStringFormat()) ?? string.Empty).ToString();

        public string EventTimeEnd => new System.Text.StringBuilder(EventEnd.ToString(DateTimeFormat.HoursAndMinutes.ToStringFormat()) ?? string.Empty).ToString();

        public string EventStartToEnd => EventTimeStart + @" - " + EventTimeEnd;

        /// <summary>
        /// When EventWith is null, both parts become empty and the result is a single space. When
        /// one name is missing, the space stays at that end.
        /// </summary>
        public string ViewersName => EventWith?.Forename + @" " + EventWith?.Surname;

        public string AppointmentType => Type;
    }

    /// <summary>
    /// The counterpart of the event; only its Forename and Surname feed ViewersName.
    /// </summary>
    public class EventWith
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Forename { get; set; }

        public string Surname { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
