/*
 * Describes a registration payload sent as JSON: a root object with nested user, address and
 * contact parts, plus source, property id, action, return URL and an email-marketing flag.
 * JsonProperty pins every key, so C# names can change without changing what is sent. The nested
 * classes are separate types from the similarly shaped ones in the viewing request models, so
 * values must be copied property by property between them.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Common.Models.Request
{
    public class RegistrationRequestModel
    {
        [JsonProperty("user")]
        public UserModel User { get; set; }

        [JsonProperty("address")]
        public AddressModel Address { get; set; }

        [JsonProperty("contact")]
        public ContactModel Contact { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        /// <summary>
        /// Nullable, unlike the int PropertyId on RequestProvisionalViewingInputModel, so a
        /// registration can omit the property.
        /// </summary>
        [JsonProperty("propertyId")]
        public int? PropertyId { get; set; }

        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("returnUrl")]
        public string ReturnUrl { get; set; }

        /// <summary>
        /// Separate from UserModel.MarketingOptIn; each flag is serialized on its own key, so
        /// setting one leaves the other unchanged.
        /// </summary>
        [JsonProperty("allowEmailMarketing")]
        public bool AllowEmailMarketing { get; set; }

        public class UserModel
        {
            [JsonProperty("title")]
            public string Title { get; set; }

            [JsonProperty("forename")]
            public string Forename { get; set; }

            [JsonProperty("lastname")]
            public string Lastname { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("password")]
            public string Password { get; set; }

            [JsonProperty("marketingOptIn")]
            public bool MarketingOptIn { get; set; }

            [JsonProperty("type")]
            public string Type { get; set; }

            /// <summary>
            /// Nullable bool gives three states: true, false, or unset.
            /// </summary>
            [JsonProperty("isPropertySold")]
            public bool? IsPropertySold { get; set; }

            [JsonProperty("publicUserId")]
            public Guid? PublicUserId { get; set; }
        }

        public class AddressModel
        {
            [JsonProperty("line1")]
            public string Line1 { get; set; }

            [JsonProperty("line2")]
            public string Line2 { get; set; }

            [JsonProperty("town")]
            public string Town { get; set; }

            [JsonProperty("county")]
            public string County { get; set; }

            [JsonProperty("postcode")]
            public string Postcode { get; set; }

            [JsonProperty("country")]
            public string Country { get; set; }

            [JsonProperty("latitude")]
            public decimal? Latitude { get; set; }

            [JsonProperty("longitude")]
            public decimal? Longitude { get; set; }

            /// <summary>
            /// A plain string here, whereas the provisional viewing request's AddressInputModel
            /// uses the IanaTimeZone type; converting between them needs explicit mapping.
            /// </summary>
            [JsonProperty("timeZone")]
            public string TimeZone { get; set; }
        }

        public class ContactModel
        {
            [JsonProperty("primaryContactNumber")]
            public ContactNumberType PrimaryContactNumber { get; set; }

            [JsonProperty("telephone")]
            public string Telephone { get; set; }

            [JsonProperty("primaryEmail")]
            public string PrimaryEmail { get; set; }

            /// <summary>
            /// Here the SMS flag sits on the contact block; in the provisional viewing request it
            /// sits on UserInputModel instead.
            /// </summary>
            [JsonProperty("smsNotificationsEnabled")]
            public bool SmsNotificationsEnabled { get; set; }
        }
    }
}
