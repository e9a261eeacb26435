/*
 * One page of appointments. Edges carry each cursor and node, pageInfo tells whether more follow,
 * and totalCount gives the overall count.
 */
namespace Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class Appointments
    {
        [JsonProperty("edges")]
        public List<Edge> Edges { get; set; }

        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }
    }
}
