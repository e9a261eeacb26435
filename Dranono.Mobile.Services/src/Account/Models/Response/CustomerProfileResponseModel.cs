/*
 * Shape of the customer profile returned by the server: personal details, a home address and a
 * flag saying whether details may be changed. The nested types mirror those in the update request
 * but carry more: the address adds coordinates, and the details add email, gender, account status,
 * a pending email, property intentions and a user type text.
 */
using System;
using Dranono.Mobile.Services.Common.Enums;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Account.Models.Response
{
    public class CustomerProfileResponseModel
    {
        [JsonProperty("userDetails")]
        public UserDetailsResponseModel UserDetails { get; set; }

        [JsonProperty("homeAddress")]
        public HomeAddressResponseModel HomeAddress { get; set; }

        /// <summary>
        /// Plain bool, so a missing value reads as false.
        /// </summary>
        [JsonProperty("canUpdateCustomerDetails")]
        public bool CanUpdateCustomerDetails { get; set; }

        /// <summary>
        /// Its coordinates have no match in the update request address, so they are not sent back.
        /// </summary>
        public class HomeAddressResponseModel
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

            /// <summary>
            /// Nullable, so an address without coordinates reads as null rather than zero.
            /// </summary>
            [JsonProperty("latitude")]
            public decimal? Latitude { get; set; }

            [JsonProperty("longitude")]
            public decimal? Longitude { get; set; }
        }

        public class UserDetailsResponseModel
        {
            /// <summary>
            /// Id is a plain int and reads zero when absent.
            /// </summary>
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

            [JsonProperty("email")]
            public string Email { get; set; }

            /// <summary>
            /// Nullable, so a missing birth date reads as null.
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

            [JsonProperty("gender")]
            public string Gender { get; set; }

            [JsonProperty("active")]
            public bool Active { get; set; }

            [JsonProperty("newEmail")]
            public string NewEmail { get; set; }

            /// <summary>
            /// Nullable, so a missing value stays null instead of reading as false.
            /// </summary>
            [JsonProperty("propertyToSell")]
            public bool? PropertyToSell { get; set; }

            [JsonProperty("propertyToLet")]
            public bool? PropertyToLet { get; set; }

            /// <summary>
            /// The JSON name is "timeZone" here while the update request sends "timezone".
            /// </summary>
            [JsonProperty("timeZone")]
            public IanaTimeZone TimeZone { get; set; }

            [JsonProperty("userDiscriminator")]
            public string UserDiscriminator { get; set; }
        }
    }
}
