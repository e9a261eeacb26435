/*
 * Top-level object of the list response, holding its data field.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Root
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }
}
