/*
 * Request body updating a contact's name, telephone numbers, email and date of birth, keyed by Id
 * and a non-nullable UserId. ContactNumberType travels alongside the three phone fields, and
 * DateOfBirth is nullable, so it may be sent empty.
 */
using Newtonsoft.Json;
using System;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class UpdateContactRequestModel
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
        /// Non-nullable, so a value is always sent even when no phone number is given.
        /// </summary>
        [JsonProperty("contactNumberType")]
        public ContactNumberType ContactNumberType { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }
    }
}
