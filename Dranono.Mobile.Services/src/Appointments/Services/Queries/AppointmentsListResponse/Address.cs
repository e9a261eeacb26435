/*
 * Address in the appointments list response; only the full address text is read.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using Newtonsoft.Json;

    public class Address
    {
        [JsonProperty("fullAddress")]
        public string FullAddress { get; set; }
    }
}
