/*
 * Query variables pairing a track type string with the property it applies to.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Property.Services.Queries
{
   public class TrackPropertyInput
   {
       [JsonProperty("trackType")]
       public string TrackType { get; set; }

       [JsonProperty("propertyId")]
       public int PropertyId { get; set; }
   }
}
