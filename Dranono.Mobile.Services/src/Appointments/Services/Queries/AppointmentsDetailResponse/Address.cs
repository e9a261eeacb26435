/*
 * Holds one address from the appointment detail response. Json.NET fills each property from the
 * field named in its attribute, and coordinates missing from the JSON stay 0.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse
{
    using Newtonsoft.Json;

    public class Address
    {
        [JsonProperty("fullAddress")]
        public string FullAddress { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}
