/*
 * One appointment in the list response. It carries the type name, id, start time and status, the
 * property, and the requester's and responder's user ids and names.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using System;
    using Newtonsoft.Json;

    public class Node
    {
        [JsonProperty("__typename")]
        public string Typename { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Only the start is read here; unlike the detail Appointment, this type has no endTime
        /// field.
        /// </summary>
        [JsonProperty("startTime")]
        public DateTime StartTime { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("requester")]
        public Requester Requester { get; set; }

        [JsonProperty("responder")]
        public Responder Responder { get; set; }
    }
}
