/*
 * Body for cancelling an event, with JSON names set by attribute. The reason type is nullable and
 * stays null unless set, separately from the free-text reason string.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Viewings.Models.Request.Viewings
{
    public class CancelEventRequestModel
    {
        [JsonProperty("eventId")]
        public int EventId { get; set; }

        [JsonProperty("cancellationReason")]
        public string CancellationReason { get; set; }

        [JsonProperty("appointmentCancellationReasonType")]
        public AppointmentCancellationReasonType? AppointmentCancellationReasonType { get; set; }
    }
}
