/*
 * Marketing consent data from the server: the save time and a list of keyed on or off options,
 * later mapped by MapToMarketingConsent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Account.Models.Response
{
    public class MarketingConsentResponseModel
    {
        /// <summary>
        /// The JSON "id" field fills PublicUserId and must parse as a Guid.
        /// </summary>
        [JsonProperty("id")]
        public Guid PublicUserId { get; set; }

        [JsonProperty("savedAt")]
        public DateTime SavedAt { get; set; }

        [JsonProperty("marketingOptions")]
        public IEnumerable<MarketingOptionsItemResponseModel> MarketingOptions { get; set; }
    }

    public class MarketingOptionsItemResponseModel
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("value")]
        public bool Value { get; set; }
    }
}
