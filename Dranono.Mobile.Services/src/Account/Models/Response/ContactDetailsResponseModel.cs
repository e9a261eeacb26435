/*
 * Holds one contact-details record read from JSON with Newtonsoft.Json. Each property is bound to
 * its camelCase key by its JsonProperty attribute, so renaming a property leaves the wire format
 * unchanged.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using System;

namespace Dranono.Mobile.Services.Account.Models.Response
{
    public class ContactDetailsResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("homeTelephone")]
        public string HomeTelephone { get; set; }

        [JsonProperty("otherTelephone")]
        public string OtherTelephone { get; set; }

        [JsonProperty("mobile")]
        public string Mobile { get; set; }

        /// <summary>
        /// No converter is attached here, so Newtonsoft's defaults decide how this value is read.
        /// </summary>
        [JsonProperty("contactNumberType")]
        public ContactNumberType ContactNumberType { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// This is nullable, so a JSON null leaves it null instead of DateTime.MinValue.
        /// </summary>
        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }
    }
}
