/*
 * Update body for marketing preferences: a user id and the changed preference records, built from
 * consent models by GetUpdatedCustomerPreferenceRecords.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Account.Models.Request
{
    public class UpdatedMarketingPreferencesRequestModel
    {
        [JsonProperty("publicUserId")]
        public string PublicUserId { get; set; }

        [JsonProperty("updatedCustomerPreferenceRecords")]
        public List<UpdatedCustomerPreferenceRecord> UpdatedCustomerPreferenceRecords { get; set; }
    }

    public class UpdatedCustomerPreferenceRecord
    {
        /// <summary>
        /// Left null by the consent mapping.
        /// </summary>
        [JsonProperty("customerPreferenceId")]
        public string CustomerPreferenceId { get; set; }

        [JsonProperty("channel")]
        public string Channel { get; set; }

        /// <summary>
        /// Holds "Active" or "Inactive" when built from consents.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
