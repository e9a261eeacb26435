/*
 * One viewing appointment in the legacy detail response. It carries the id, start time and status,
 * the property, and the requester and responder.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.LegacyViewingDetailResponse
{
    using System;
    using Newtonsoft.Json;

    public class Appointment
    {
        [JsonProperty("id")]
        public int Id { get; set; }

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

        /// <summary>
        /// A feedbackId absent from the JSON reads as 0, since the property is not nullable.
        /// </summary>
        [JsonProperty("feedbackId")]
        public int FeedbackId { get; set; }
    }
}
