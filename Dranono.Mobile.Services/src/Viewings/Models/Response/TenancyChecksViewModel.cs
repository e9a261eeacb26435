/*
 * Deserialization targets for a property's letting restrictions and for one viewing's detail, with
 * nested buyer and tenant questionnaires. The questionnaire classes add JSON-ignored Friendly
 * strings. These turn their nullable enums into display text through an EnumHelper, or into an
 * empty string when unset. MapToViewingDetails copies the detail model into the ViewingDetails
 * domain object, dropping the counts and the listing id.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Services.Viewings.Models.Response
{
    /// <summary>
    /// Each category has separate permitted and blocked flags. All of them are plain bools, so a
    /// key missing from the JSON reads as false.
    /// </summary>
    public class TenancyChecksViewModel
    {
        [JsonProperty("dhsPermitted")]
        public bool DhsPermitted { get; set; }

        [JsonProperty("petsPermitted")]
        public bool PetsPermitted{ get; set; }

        [JsonProperty("smokersPermitted")]
        public bool SmokersPermitted{ get; set; }

        [JsonProperty("dhsBlocked")]
        public bool DhsBlocked{ get; set; }

        [JsonProperty("petsBlocked")]
        public bool PetsBlocked{ get; set; }

        [JsonProperty("smokersBlocked")]
        public bool SmokersBlocked{ get; set; }

        [JsonProperty("studentLet")]
        public bool StudentLet{ get; set; }

        [JsonProperty("shared")]
        public bool Shared{ get; set; }
    }

    /// <summary>
    /// The counts are plain ints that read as zero when absent. PropertyId and BuyerAttended are
    /// nullable and stay null.
    /// </summary>
    public class ViewingDetailResponseModel
    {
        [JsonProperty("propertyId")]
        public int? PropertyId { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("numberExtras")]
        public int NumberExtras { get; set; }

        [JsonProperty("numberPeopleTracking")]
        public int NumberPeopleTracking { get; set; }

        [JsonProperty("savedByUser")]
        public bool SavedByUser { get; set; }

        [JsonProperty("viewingsComplete")]
        public int ViewingsComplete { get; set; }

        [JsonProperty("viewingsActive")]
        public int ViewingsActive { get; set; }

        [JsonProperty("feedbackComplete")]
        public int FeedbackComplete { get; set; }

        [JsonProperty("feedbackActive")]
        public int FeedbackActive { get; set; }

        [JsonProperty("buyerAttended")]
        public bool? BuyerAttended { get; set; }

        [JsonProperty("accompaniedViewing")]
        public bool AccompaniedViewing { get; set; }

        [JsonProperty("viewingPurpose")]
        public string ViewingPurpose { get; set; }

        [JsonProperty("viewerContactNumber")]
        public string ViewerContactNumber { get; set; }

        [JsonProperty("buyerDetails")]
        public BuyerAdditionalDetails BuyerDetails { get; set; }

        [JsonProperty("tenantDetails")]
        public TenantAdditionalDetails TenantDetails{ get; set; }

        /// <summary>
        /// Carries no JsonProperty attribute. Newtonsoft matches property names case-insensitively
        /// by default, so a propertyTimeZone key still binds here.
        /// </summary>
        public IanaTimeZone PropertyTimeZone { get; set; }

        /// <summary>
        /// Buyer answers are all nullable, so each unanswered item stays null. Where an item has a
        /// Friendly string, that string is then empty.
        /// </summary>
        public class BuyerAdditionalDetails
        {
            /// <summary>
            /// Bound from the JSON key ssInChain.
            /// </summary>
            [JsonProperty("ssInChain")]
            public bool? IsInChain { get; set; }

            [JsonProperty("propertyToSell")]
            public bool? PropertyToSell { get; set; }

            [JsonProperty("saleProgression")]
            public Common.Enums.SaleProgressOption? SaleProgression { get; set; }

            [JsonProperty("mortgageRequired")]
            public bool? MortgageRequired { get; set; }

            [JsonProperty("mortgageAgreementStatus")]
            public MortgageAgreementStatus? MortgageAgreementStatus { get; set; }

            [JsonProperty("cashSource")]
            public CashSource? CashSource { get; set; }

            [JsonProperty("moveTimeframe")]
            public DateTime? MoveTimeframe { get; set; }

            [JsonProperty("chainTimeFrameAgreed")]
            public bool? ChainTimeFrameAgreed { get; set; }

            /// <summary>
            /// For example, a null SaleProgression gives an empty string. Any set value goes
            /// through Common.Enums.EnumHelper.ToFriendly.
            /// </summary>
            [JsonIgnore]
            public string SaleProgressionFriendly => SaleProgression == null ? string.Empty : Common.Enums.EnumHelper.ToFriendly(SaleProgression);

            [JsonIgnore]
            public string MortgageAgreementStatusFriendly => MortgageAgreementStatus == null ? string.Empty : Common.Enums.EnumHelper.ToFriendly(MortgageAgreementStatus);

            /// <summary>
            /// Uses the EnumHelper from Offers.Enums rather than the Common.Enums one used by the
            /// other Friendly strings.
            /// </summary>
            [JsonIgnore]
            public string CashSourceFriendly => CashSource == null ? string.Empty : Offers.Enums.EnumHelper.ToFriendly(CashSource);
        }

        /// <summary>
        /// All members except IsSmoker are nullable or reference types. So IsSmoker is the only one
        /// that reads as false rather than null when its key is absent.
        /// </summary>
        public class TenantAdditionalDetails
        {
            [JsonProperty("employmentStatus")]
            public EmploymentStatus? EmploymentStatus { get; set; }
        
            [JsonProperty("havePets")]
            public bool? HavePets { get; set; }
        
            /// <summary>
            /// Bound from the JSON key isSomker, so the payload must use that exact key apart from
            /// case.
            /// </summary>
            [JsonProperty("isSomker")]
            public bool IsSmoker { get; set; }

            [JsonProperty("lettingTerms")]
            public LettingTerm? LettingTerms { get; set; }

            /// <summary>
            /// Free text, separate from the HavePets flag.
            /// </summary>
            [JsonProperty("otherPets")]
            public string OtherPets { get; set; }

            [JsonProperty("poorCreditHistory")]
            public bool? PoorCreditHistory { get; set; }

            [JsonIgnore]
            public string EmploymentStatusFriendly => EmploymentStatus == null ? string.Empty : Common.Enums.EnumHelper.ToFriendly(EmploymentStatus);
            /// <summary>
            /// Empty for a null LettingTerms; otherwise Common.Enums.EnumHelper.ToFriendly of the
            /// value.
            /// </summary>
            [JsonIgnore]
            public string LettingTermsFriendly => LettingTerms == null ? string.Empty : Common.Enums.EnumHelper.ToFriendly(LettingTerms);
        }

    }
}
