/*
 * Request body for one tenant on an offer: identity, contact, employment and rental-history
 * answers, sent by Newtonsoft.Json under its attribute names. Id and OfferId are plain ints, while
 * UserId is nullable, so a tenant can be sent without a linked user.
 */
using Newtonsoft.Json;
using System;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request.Tenant
{
    public class TenantDetailsInputModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("userId")]
        public int? UserId { get; set; }

        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// Name is a separate field from Title, Forename and Surname; nothing here derives one from
        /// the others.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("isOccupier")]
        public bool IsOccupier { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("dranonoEmployee")]
        public bool? DranonoEmployee { get; set; }

        /// <summary>
        /// Nullable, so employment may be left unanswered; EmployerName and JobTitle are free text
        /// sent whatever this holds.
        /// </summary>
        [JsonProperty("employmentStatus")]
        public EmploymentStatus? EmploymentStatus { get; set; }

        [JsonProperty("employerName")]
        public string EmployerName { get; set; }

        [JsonProperty("jobTitle")]
        public string JobTitle { get; set; }

        /// <summary>
        /// Non-nullable here, so a value is always sent; UpdateOfferTenantInput makes the same
        /// field nullable.
        /// </summary>
        [JsonProperty("traderType")]
        public TraderType TraderType { get; set; }

        [JsonProperty("businessName")]
        public string BusinessName { get; set; }

        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }

        [JsonProperty("reasonForMove")]
        public string ReasonForMove { get; set; }

        /// <summary>
        /// The history answers are nullable bools, so each can be true, false or unanswered.
        /// </summary>
        [JsonProperty("previouslyRented")]
        public bool? PreviouslyRented { get; set; }

        [JsonProperty("poorCreditHistory")]
        public bool? PoorCreditHistory { get; set; }

        [JsonProperty("guarantorRequired")]
        public bool? GuarantorRequired { get; set; }
    }
}
