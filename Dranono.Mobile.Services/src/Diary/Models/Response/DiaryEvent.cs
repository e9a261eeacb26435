/*
 * Models one diary event as the diary endpoint returns it, read by Newtonsoft.Json using the
 * camelCase keys in the JsonProperty attributes. Each event holds its time span and type, a link
 * to a property or listing, the booking user's and the owner's contact details, and confirmation
 * flags. It also holds optional lock-box and appointment identifiers. The class has no logic, so
 * every flag is used exactly as sent.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Diary.Models.Response
{
    public class DiaryEvent
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Nullable, so a missing or null key gives null and not 0. Non-nullable ints such as Id
        /// stay 0 when their key is absent, but Newtonsoft throws on an explicit JSON null for
        /// them.
        /// </summary>
        [JsonProperty("propertyId")]
        public int? PropertyId { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("eventType")]
        public EventType EventType { get; set; }

        [JsonProperty("eventStart")]
        public DateTime EventStart { get; set; }

        [JsonProperty("eventEnd")]
        public DateTime EventEnd { get; set; }

        [JsonProperty("appointmentMadeBy")]
        public int AppointmentMadeBy { get; set; }

        [JsonProperty("appointmentMadeWith")]
        public int AppointmentMadeWith { get; set; }

        [JsonProperty("appointmentConfirmed")]
        public bool AppointmentConfirmed { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("accompaniedViewing")]
        public bool AccompaniedViewing { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        [JsonProperty("ownerUserId")]
        public int OwnerUserId { get; set; }

        [JsonProperty("ownerForename")]
        public string OwnerForename { get; set; }

        [JsonProperty("ownerSurname")]
        public string OwnerSurname { get; set; }

        [JsonProperty("ownerTelephone")]
        public string OwnerTelephone { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        /// <summary>
        /// The server sends this flag and NeedsConfirming as separate values, and nothing here
        /// checks that they agree.
        /// </summary>
        [JsonProperty("needsConfirming")]
        public bool NeedsConfirming { get; set; }

        [JsonProperty("awaitingConfirmation")]
        public bool AwaitingConfirmation { get; set; }

        [JsonProperty("isAppointmentMadeByUser")]
        public bool IsAppointmentMadeByUser { get; set; }

        [JsonProperty("isAppointmentMadeWithUser")]
        public bool IsAppointmentMadeWithUser { get; set; }

        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        /// <summary>
        /// The three Guid? values below are null when the key is absent or null.
        /// </summary>
        [JsonProperty("lockBoxReferenceGuid")]
        public Guid? LockBoxReferenceGuid { get; set; }

        [JsonProperty("lockBoxId")]
        public Guid? LockBoxId { get; set; }

        [JsonProperty("appointmentReference")]
        public Guid? AppointmentReference { get; set; }
    }
}
