/*
 * Carries the dashboard payload, a collection of property summaries read from the JSON key
 * "properties".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class DashboardResponseModel
    {
        [JsonProperty("properties")]
        public ICollection<DashboardPropertyResponseModel> Properties { get; set; }
    }
}
