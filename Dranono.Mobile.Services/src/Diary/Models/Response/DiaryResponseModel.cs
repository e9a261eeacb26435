/*
 * Receives the diary payload that Newtonsoft.Json deserializes from camelCase keys: properties,
 * events and rules, each as a nested class, plus one nullable flag. The nested classes are plain
 * data with no behaviour, and nothing links events or rules to properties except their PropertyId
 * values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Diary.Models.Response
{
    public class DiaryResponseModel
    {
        /// <summary>
        /// No initializer is set, so if the key is absent these collections stay null and callers
        /// must check before enumerating.
        /// </summary>
        [JsonProperty("properties")]
        public IEnumerable<DiaryProperty> Properties { get; set; }

        [JsonProperty("events")]
        public IEnumerable<DiaryEvent> Events { get; set; }

        [JsonProperty("rules")]
        public IEnumerable<DiaryRule> Rules { get; set; }

        /// <summary>
        /// Nullable, so a missing or null key is kept distinct from false.
        /// </summary>
        [JsonProperty("isAvLpe")]
        public bool? IsAvLpe { get; set; }

        /// <summary>
        /// Holds one property entry, matched to events and rules only through their PropertyId.
        /// </summary>
        public class DiaryProperty
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("address")]
            public string Address { get; set; }

            /// <summary>
            /// Deserialized as a WorkflowStepType enum from the JSON value.
            /// </summary>
            [JsonProperty("lastActionCompleted")]
            public WorkflowStepType LastActionCompleted { get; set; }

            [JsonProperty("accompaniedViewings")]
            public bool AccompaniedViewings { get; set; }

            [JsonProperty("toLet")]
            public bool ToLet { get; set; }

            [JsonProperty("availableForOpenDay")]
            public bool AvailableForOpenDay { get; set; }
        }

        /// <summary>
        /// Holds one diary event with its time span, the people on each side and optional lock box
        /// and appointment identifiers.
        /// </summary>
        public class DiaryEvent
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            /// <summary>
            /// Nullable, so an event need not be tied to a property.
            /// </summary>
            [JsonProperty("propertyId")]
            public int? PropertyId { get; set; }

            [JsonProperty("listingId")]
            public string ListingId { get; set; }

            [JsonProperty("eventType")]
            public EventType EventType { get; set; }

            /// <summary>
            /// Non-nullable, so a JSON null here fails deserialization, while a missing key leaves
            /// DateTime.MinValue.
            /// </summary>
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

            [JsonProperty("needsConfirming")]
            public bool NeedsConfirming { get; set; }

            [JsonProperty("awaitingConfirmation")]
            public bool AwaitingConfirmation { get; set; }

            [JsonProperty("isAppointmentMadeByUser")]
            public bool IsAppointmentMadeByUser { get; set; }

            [JsonProperty("isAppointmentMadeWithUser")]
            public bool IsAppointmentMadeWithUser { get; set; }

            /// <summary>
            /// Carried with each event so that the times can be read against the property's zone.
            /// </summary>
            [JsonProperty("propertyTimeZone")]
            public IanaTimeZone PropertyTimeZone { get; set; }

            /// <summary>
            /// These three identifiers are nullable Guids, so events without them arrive as null
            /// rather than Guid.Empty.
            /// </summary>
            [JsonProperty("lockBoxReferenceGuid")]
            public Guid? LockBoxReferenceGuid { get; set; }

            [JsonProperty("lockBoxId")]
            public Guid? LockBoxId { get; set; }

            [JsonProperty("appointmentReference")]
            public Guid? AppointmentReference { get; set; }
        }

        /// <summary>
        /// Holds one recurring availability rule with its weekdays, date range and slots.
        /// </summary>
        public class DiaryRule
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            /// <summary>
            /// Read as any enumerable of ints, while the request model sends Days as an int array.
            /// </summary>
            [JsonProperty("days")]
            public IEnumerable<int> Days { get; set; }

            /// <summary>
            /// DateFrom is required as non-nullable, but DateTo is nullable, so a null DateTo can
            /// mean the rule has no end date.
            /// </summary>
            [JsonProperty("dateFrom")]
            public DateTime DateFrom { get; set; }

            [JsonProperty("dateTo")]
            public DateTime? DateTo { get; set; }

            /// <summary>
            /// A list of strings here, while the request model sends Slots as one string.
            /// </summary>
            [JsonProperty("slots")]
            public IEnumerable<string> Slots { get; set; }

            [JsonProperty("propertyId")]
            public int? PropertyId { get; set; }

            [JsonProperty("address")]
            public string Address { get; set; }

            [JsonProperty("eventType")]
            public EventType EventType { get; set; }

            [JsonProperty("ruleTitle")]
            public string RuleTitle { get; set; }
        }
    }
}
