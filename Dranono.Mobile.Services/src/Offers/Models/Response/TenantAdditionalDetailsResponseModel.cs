/*
 * Tenant details for a letting offer: property id, letting term, employment status, answers on
 * credit, pets and smoking, a move-in date and one further flag. Every field except PropertyId is
 * nullable, so any of them can be missing and arrive as null.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class TenantAdditionalDetailsResponseModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("lettingTerms")]
        public LettingTerm? LettingTerms { get; set; }

        [JsonProperty("employmentStatus")]
        public EmploymentStatus? EmploymentStatus { get; set; }

        [JsonProperty("poorCreditHistory")]
        public bool? PoorCreditHistory { get; set; }

        [JsonProperty("havePets")]
        public bool? HavePets { get; set; }

        [JsonProperty("isSmoker")]
        public bool? IsSmoker { get; set; }

        [JsonProperty("moveInDate")]
        public DateTime? MoveInDate { get; set; }

        [JsonProperty("isPbConnected")]
        public bool? IsPbConnected { get; set; }
    }
}
