/*
 * Deserialization target for one appointment in the detail response. It carries the __typename,
 * the id, times and status, and the nested property, viewer and host objects, each read from the
 * field named in its attribute.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    using System;
    using Newtonsoft.Json;

    public class Appointment
    {
        [JsonProperty("__typename")]
        public string Typename { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("startTime")]
        public DateTime StartTime { get; set; }
        [JsonProperty("endTime")]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Not nullable, so when rearrangedDateFrom is absent from the JSON the property keeps
        /// default(DateTime) rather than null.
        /// </summary>
        [JsonProperty("rearrangedDateFrom")]
        public DateTime RearrangedDateFrom { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("viewer")]
        public Viewer Viewer { get; set; }

        [JsonProperty("host")]
        public Host Host { get; set; }

        /// <summary>
        /// A feedbackId absent from the JSON likewise reads as 0.
        /// </summary>
        [JsonProperty("feedbackId")]
        public int FeedbackId { get; set; }
    }
}
