/*
 * Marketing preference data from the server: channel opt out flags and a nested list of preference
 * records. GetMarketingConsentModel turns the records into consents, reading Code, Status,
 * Channel, Description and Type; Label and CustomerPreferenceId are not read there.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Account.Models.Response
{
    public class CustomerPreference
    {
        [JsonProperty("records")]
        public List<Record> Records { get; set; }
    }

    public class Record
    {
        /// <summary>
        /// Typed as object, so any JSON value shape is accepted here, and the update record's
        /// string field is not filled from it.
        /// </summary>
        [JsonProperty("customerPreferenceId")]
        public object CustomerPreferenceId { get; set; }

        [JsonProperty("channel")]
        public string Channel { get; set; }

        /// <summary>
        /// Only the text "Active", matched exactly, counts as consent.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }
    }

    public class MarketingPreferencesResponseModel
    {
        [JsonProperty("salesforceCustomerId")]
        public string SalesforceCustomerId { get; set; }

        [JsonProperty("postOptOut")]
        public bool PostOptOut { get; set; }

        [JsonProperty("phoneOptOut")]
        public bool PhoneOptOut { get; set; }

        [JsonProperty("smsOptOut")]
        public bool SmsOptOut { get; set; }

        [JsonProperty("emailOptOut")]
        public bool EmailOptOut { get; set; }

        [JsonProperty("customerPreference")]
        public CustomerPreference CustomerPreference { get; set; }
    }
}
