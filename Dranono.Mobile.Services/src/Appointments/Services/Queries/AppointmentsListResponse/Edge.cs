/*
 * One entry of the appointments page, pairing an appointment node with its cursor string.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Edge
    {
        [JsonProperty("cursor")]
        public string Cursor { get; set; }

        [JsonProperty("node")]
        public Node Node { get; set; }
    }
}
