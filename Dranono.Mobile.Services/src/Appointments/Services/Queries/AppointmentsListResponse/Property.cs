/*
 * Property of a listed appointment: its id, its expert given by user id, and its address.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Property
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("expert")]
        public Expert Expert { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }
    }
}
