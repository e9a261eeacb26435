using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Appointments.Services.Queries
{
    /// <summary>
    /// Variables of the appointments list query: which list, its order and the page to start from.
    /// </summary>
    public class AppointmentsListInput
    {
        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("sortDirection")]
        public string SortDirection { get; set; }

        [JsonProperty("cursor")]
        public string Cursor { get; set; }
    }
}
