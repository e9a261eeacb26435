/*
 * Shapes the JSON body for a provisional viewing booking: the requested slot, details for a new
 * user, optional tenant or buyer questionnaire data, and the caller's IP address. Every property
 * carries a JsonProperty name, fixing the wire keys apart from the C# names. The nested types are
 * distinct from the same-named ones in BookViewingRequestModel even where their fields match, so
 * data moving between the two requests must be mapped property by property. Nullable members can
 * tell "not given" from a value, while non-nullable ones fall back to their type default when left
 * unset.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Common.Models.Request.Viewings
{
    public class BookViewingProvisionalRequestModel
    {
        [JsonProperty("viewingRequest")]
        public RequestProvisionalViewingInputModel ViewingRequest { get; set; }

        [JsonProperty("userDetails")]
        public NewUserInputModel UserDetails { get; set; }

        /// <summary>
        /// Tenant and buyer blocks are plain references with no initializer; nothing here requires
        /// exactly one of them to be set.
        /// </summary>
        [JsonProperty("tenantAdditionalData")]
        public ViewingTenantAdditionalDataInputModel TenantAdditionalData { get; set; }

        [JsonProperty("buyerAdditionalData")]
        public ViewingBuyerAdditionalDataInputModel BuyerAdditionalData { get; set; }

        /// <summary>
        /// Stored as a plain string with no format check in this class.
        /// </summary>
        [JsonProperty("ipAddress")]
        public string IpAddress { get; set; }

        public class ViewingBuyerAdditionalDataInputModel
        {
            /// <summary>
            /// Non-nullable, so if unset it holds DateTime.MinValue rather than null, unlike the
            /// nullable MoveTimeframe in the tenant block.
            /// </summary>
            [JsonProperty("moveTimeframe")]
            public DateTime MoveTimeframe { get; set; }

            [JsonProperty("viewingPurpose")]
            public ViewingPurpose ViewingPurpose { get; set; }

            [JsonProperty("hasPortfolio")]
            public bool? HasPortfolio { get; set; }

            [JsonProperty("propertyToSell")]
            public bool PropertyToSell { get; set; }

            /// <summary>
            /// Not tied to PropertyToSell by this class; SaleProgression and TimeOnMarket can be
            /// set even when PropertyToSell is false.
            /// </summary>
            [JsonProperty("saleProgression")]
            public SaleProgressOption? SaleProgression { get; set; }

            [JsonProperty("timeOnMarket")]
            public DateTime? TimeOnMarket { get; set; }

            [JsonProperty("mortgageRequired")]
            public bool MortgageRequired { get; set; }

            /// <summary>
            /// Independent of MortgageRequired; a status may be present while MortgageRequired is
            /// false.
            /// </summary>
            [JsonProperty("mortgageStatus")]
            public MortgageAgreementStatus? MortgageStatus { get; set; }

            [JsonProperty("investmentConsented")]
            public bool? InvestmentConsented { get; set; }
        }

        public class ViewingTenantAdditionalDataInputModel
        {
            [JsonProperty("moveTimeframe")]
            public DateTime? MoveTimeframe { get; set; }

            /// <summary>
            /// [Obsolete] only raises compile-time warnings where the property is used; it is still
            /// serialized under "terms", so both "terms" and "lettingTerms" can be sent.
            /// </summary>
            [Obsolete("Being phased out in favour of LettingTerms")]
            [JsonProperty("terms")]
            public TenantTerms? Terms { get; set; }

            [JsonProperty("lettingTerms")]
            public LettingTerm? LettingTerms { get; set; }

            [JsonProperty("employmentStatus")]
            public EmploymentStatus EmploymentStatus { get; set; }

            [JsonProperty("poorCreditHistory")]
            public bool PoorCreditHistory { get; set; }

            [JsonProperty("havePets")]
            public bool HavePets { get; set; }

            [JsonProperty("isSmoker")]
            public bool IsSmoker { get; set; }

            /// <summary>
            /// Free text kept separately from HavePets; this class does not link the two.
            /// </summary>
            [JsonProperty("otherPets")]
            public string OtherPets { get; set; }
        }

        /// <summary>
        /// Repeats several root fields of RegistrationRequestModel (source, propertyId, action,
        /// returnUrl, allowEmailMarketing) but puts the address under the "homeAddress" key and the
        /// public user id at this level instead of on the user.
        /// </summary>
        public class NewUserInputModel
        {
            [JsonProperty("user")]
            public UserInputModel User { get; set; }

            [JsonProperty("contact")]
            public ContactInputModel Contact { get; set; }

            [JsonProperty("homeAddress")]
            public AddressInputModel HomeAddress { get; set; }

            [JsonProperty("source")]
            public string Source { get; set; }

            [JsonProperty("allowEmailMarketing")]
            public bool AllowEmailMarketing { get; set; }

            [JsonProperty("propertyId")]
            public int? PropertyId { get; set; }

            [JsonProperty("action")]
            public string Action { get; set; }

            [JsonProperty("returnUrl")]
            public string ReturnUrl { get; set; }

            [JsonProperty("publicUserId")]
            public Guid? PublicUserId { get; set; }

            public class ContactInputModel
            {
                /// <summary>
                /// Unlike RegistrationRequestModel.ContactModel, this contact block has no SMS
                /// flag; that flag lives on UserInputModel.
                /// </summary>
                [JsonProperty("primaryContactNumber")]
                public ContactNumberType PrimaryContactNumber { get; set; }

                [JsonProperty("telephone")]
                public string Telephone { get; set; }

                [JsonProperty("primaryEmail")]
                public string PrimaryEmail { get; set; }
            }

            public class AddressInputModel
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

                [JsonProperty("latitude")]
                public decimal? Latitude { get; set; }

                [JsonProperty("longitude")]
                public decimal? Longitude { get; set; }

                [JsonProperty("locationGroupId")]
                public int? LocationGroupId { get; set; }

                /// <summary>
                /// Typed as IanaTimeZone rather than the string used in
                /// RegistrationRequestModel.AddressModel.
                /// </summary>
                [JsonProperty("timeZone")]
                public IanaTimeZone TimeZone { get; set; }
            }

            public class UserInputModel
            {
                [JsonProperty("title")]
                public string Title { get; set; }

                [JsonProperty("forename")]
                public string Forename { get; set; }

                [JsonProperty("lastname")]
                public string Lastname { get; set; }

                [JsonProperty("email")]
                public string Email { get; set; }

                [JsonProperty("smsNotificationsEnabled")]
                public bool SmsNotificationsEnabled { get; set; }

                /// <summary>
                /// Still serialized under "password" despite the attribute, which only affects
                /// compilation.
                /// </summary>
                [Obsolete("No longer required for BookValuationForNewCustomerWithoutPassword method")]
                [JsonProperty("password")]
                public string Password { get; set; }

                /// <summary>
                /// Four independent nullable role flags; nothing here stops several from being true
                /// or all from being null.
                /// </summary>
                [JsonProperty("isSeller")]
                public bool? IsSeller { get; set; }

                [JsonProperty("isLandlord")]
                public bool? IsLandlord { get; set; }

                [JsonProperty("isBuyer")]
                public bool? IsBuyer { get; set; }

                [JsonProperty("isTenant")]
                public bool? IsTenant { get; set; }

                [JsonProperty("marketingOptIn")]
                public bool MarketingOptIn { get; set; }

                [JsonProperty("type")]
                public string Type { get; set; }
            }
        }

        public class RequestProvisionalViewingInputModel
        {
            /// <summary>
            /// Non-nullable int, so an unset value holds 0 instead of being absent.
            /// </summary>
            [JsonProperty("propertyId")]
            public int PropertyId { get; set; }

            [JsonProperty("eventType")]
            public EventType EventType { get; set; }

            /// <summary>
            /// No check here that EventEnd falls after EventStart; callers must supply a consistent
            /// range.
            /// </summary>
            [JsonProperty("eventStart")]
            public DateTime EventStart { get; set; }

            [JsonProperty("eventEnd")]
            public DateTime EventEnd { get; set; }

            /// <summary>
            /// Nullable Guid, so a provisional request may be sent without an existing viewing id.
            /// </summary>
            [JsonProperty("viewingId")]
            public Guid? ViewingId { get; set; }

            [JsonProperty("listingId")]
            public string ListingId { get; set; }
        }
    }
}
