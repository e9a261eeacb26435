using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Services.Queries.HomeStartupResponse
{
    /// <summary>
    /// Types for the home startup query: appointment counts and the user's properties with their
    /// last completed action.
    /// </summary>
    public class Appointments
    {
        /// <summary>
        /// The total across all pages.
        /// </summary>
        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }
    }

    public class Node
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("lastActionCompleted")]
        public string LastActionCompleted { get; set; }
    }

    public class Properties
    {
        [JsonProperty("nodes")]
        public List<Node> Nodes { get; set; }
    }

    public class User
    {
        [JsonProperty("upcomingAppointments")]
        public Appointments UpcomingAppointments { get; set; }

        [JsonProperty("requestedAppointments")]
        public Appointments RequestedAppointments { get; set; }

        [JsonProperty("properties")]
        public Properties Properties { get; set; }
    }

    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
