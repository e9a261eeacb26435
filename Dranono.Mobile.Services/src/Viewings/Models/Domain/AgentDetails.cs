/*
 * Agent profile data bound from JSON by Newtonsoft, with nested image URLs in AgentImageDetails
 * and licence parts in AgentLicence. AgentDetails also exposes two computed display strings built
 * from its own fields.
 */
using System;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Viewings.Models.Domain
{
    public class AgentDetails
    {
        [JsonProperty("agentId")]
        public string AgentId { get; set; }

        [JsonProperty("agentPublicId")]
        public Guid AgentPublicId { get; set; }
        
        [JsonProperty("biography")]
        public string Biography { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// The JSON key numberOfSales is read into a string property named Sales, so the value is
        /// kept as text.
        /// </summary>
        [JsonProperty("numberOfSales")]
        public string Sales { get; set; }

        /// <summary>
        /// Nullable, so an absent or null yearsExperience stays null rather than 0.
        /// </summary>
        [JsonProperty("yearsExperience")]
        public int? YearsExperience { get; set; }

        [JsonProperty("reviews")]
        public string Reviews { get; set; }

        [JsonProperty("images")]
        public AgentImageDetails Images { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("licence")]
        public AgentLicence Licence { get; set; }

        [JsonProperty("agentType")]
        public ExpertTypes AgentType { get; set; }

        /// <summary>
        /// Joins the names with one space, e.g. "X" and "Y" give "X Y"; a null part becomes empty,
        /// so a missing LastName leaves a trailing space.
        /// </summary>
        public string FullName => $"{FirstName} {LastName}";
        /// <summary>
        /// Dereferences Licence directly, so Licence must be set before this is read; e.g. Prefix
        /// "P" and Number "12" give "P: 12".
        /// </summary>
        public string FormattedLicence => $"{Licence.Prefix}: {Licence.Number}";
    }

    public class AgentImageDetails
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("small")]
        public string Small { get; set; }

        [JsonProperty("medium")]
        public string Medium { get; set; }

        [JsonProperty("smallRetina")]
        public string SmallRetina { get; set; }

        [JsonProperty("mediumRetina")]
        public string MediumRetina { get; set; }
    }

    public class AgentLicence
    {
        [JsonProperty("prefix")]
        public string Prefix { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }
    }
}
