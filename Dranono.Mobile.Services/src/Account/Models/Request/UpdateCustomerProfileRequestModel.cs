/*
 * Request body for updating a customer profile, made of personal details, a home address and a
 * time zone, each sent under the camel case names set by the attributes.
 */
using System;
using Dranono.Mobile.Services.Common.Enums;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Account.Models.Request
{
    public class UpdateCustomerProfileRequestModel
    {
        [JsonProperty("customerDetails")]
        public UserDetailsModel CustomerDetails { get; set; }

        [JsonProperty("homeAddress")]
        public HomeAddressModel HomeAddress { get; set; }

        [JsonProperty("timezone")]
        public IanaTimeZone Timezone { get; set; }

        /// <summary>
        /// Address fields sent as plain text, with no coordinates, unlike the address in the
        /// profile response.
        /// </summary>
        public class HomeAddressModel
        {
            [JsonProperty("nameNumber")]
            public string NameNumber { get; set; }

            [JsonProperty("street")]
            public string Street { get; set; }

            [JsonProperty("town")]
            public string Town { get; set; }

            [JsonProperty("county")]
            public string County { get; set; }

            [JsonProperty("postcode")]
            public string Postcode { get; set; }

            [JsonProperty("country")]
            public string Country { get; set; }
        }

        /// <summary>
        /// Personal details for the update; unlike the response details it carries no email, gender
        /// or account flags.
        /// </summary>
        public class UserDetailsModel
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("title")]
            public string Title { get; set; }

            [JsonProperty("forename")]
            public string Forename { get; set; }

            [JsonProperty("middlename")]
            public string Middlename { get; set; }

            [JsonProperty("surname")]
            public string Surname { get; set; }

            /// <summary>
            /// Nullable, so a missing birth date is sent as null rather than the minimum date.
            /// </summary>
            [JsonProperty("dateOfBirth")]
            public DateTime? DateOfBirth { get; set; }

            [JsonProperty("phoneHome")]
            public string PhoneHome { get; set; }

            [JsonProperty("phoneMobile")]
            public string PhoneMobile { get; set; }

            [JsonProperty("phoneOther")]
            public string PhoneOther { get; set; }

            [JsonProperty("primaryContactNumber")]
            public string PrimaryContactNumber { get; set; }
        }
    }
}
