/*
 * Maps the JSON for a property's progress toward going on the market. This covers its assigned
 * expert, valuation and booking state, key dates, DIY validation flags, regulatory certificate
 * state and the page the app should show. Two small classes hold the nested expert and DIY
 * objects. Unlike the dashboard model, nothing here is computed, so every value comes straight
 * from the JSON. Booleans default to false, and nullable ids and dates default to null, when
 * absent.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class PropertyPreactiveResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("expert")]
        public PropertyExpertResponseModel Expert { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// The nullable id and the HasValuation flag arrive separately and are not reconciled here.
        /// </summary>
        [JsonProperty("valuationId")]
        public int? ValuationId { get; set; }

        [JsonProperty("hasValuation")]
        public bool HasValuation { get; set; }

        [JsonProperty("initialBoardOrdered")]
        public bool InitialBoardOrdered { get; set; }

        [JsonProperty("bookExpertDate")]
        public DateTime? BookExpertDate { get; set; }

        /// <summary>
        /// BookingIsConfirmed is a separate flag and can be false while BookingId holds a value.
        /// </summary>
        [JsonProperty("bookingId")]
        public int? BookingId { get; set; }

        [JsonProperty("bookingIsConfirmed")]
        public bool BookingIsConfirmed { get; set; }

        [JsonProperty("instructDate")]
        public DateTime? InstructDate { get; set; }

        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }

        [JsonProperty("scheduledMarketingDate")]
        public DateTime? ScheduledMarketingDate { get; set; }

        [JsonProperty("lastActionCompleted")]
        public WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("propertiesCount")]
        public int PropertiesCount { get; set; }

        /// <summary>
        /// This is a plain int, so an absent value reads as step 0.
        /// </summary>
        [JsonProperty("approveListingCurrentStep")]
        public int ApproveListingCurrentStep { get; set; }

        [JsonProperty("isDiy")]
        public bool IsDiy { get; set; }

        /// <summary>
        /// This is null when the JSON omits it. IsDiy is not enforced against it, so check for null
        /// before reading the validation flags.
        /// </summary>
        [JsonProperty("diyViewModel")]
        public PreactiveDiyViewResponseModel DiyViewModel { get; set; }

        /// <summary>
        /// This is nullable, so no certificate type is a valid state, independent of the ordered
        /// and validating flags.
        /// </summary>
        [JsonProperty("regulatoryCertificateType")]
        public RegulatoryCertificateType? RegulatoryCertificateType { get; set; }

        [JsonProperty("regulatoryCertificateIsOrdered")]
        public bool RegulatoryCertificateIsOrdered { get; set; }

        [JsonProperty("regulatoryCertificateIsBeingValidated")]
        public bool RegulatoryCertificateIsBeingValidated { get; set; }

        [JsonProperty("isSalesContractAvailable")]
        public bool IsSalesContractAvailable { get; set; }
        
        /// <summary>
        /// The page is identified by a free-form string, and this class does not restrict its
        /// values.
        /// </summary>
        [JsonProperty("pageToDisplay")]
        public string PageToDisplay { get; set; }

        /// <summary>
        /// The enum is non-nullable, so a missing value yields the member whose value is zero.
        /// </summary>
        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        [JsonProperty("isInstantInstruct")]
        public bool IsInstantInstruct { get; set; }

        [JsonProperty("comingSoon")]
        public bool ComingSoon { get; set; }

        [JsonProperty("isDeferred")]
        public bool IsDeferred { get; set; }

        /// <summary>
        /// This is a decimal and reads as 0 when absent.
        /// </summary>
        [JsonProperty("marketingFee")]
        public decimal MarketingFee { get; set; }

        [JsonProperty("hasOwnershipStatus")]
        public bool HasOwnershipStatus { get; set; }

        [JsonProperty("isScottishSaleProperty")]
        public bool IsScottishSaleProperty { get; set; }

        /// <summary>
        /// This stays null when the JSON has no expiry date.
        /// </summary>
        [JsonProperty("homeReportExpiryDate")]
        public DateTime? HomeReportExpiryDate { get; set; }
    }

    /// <summary>
    /// Holds three independent validation flags for a DIY listing, each false unless the JSON sets
    /// it.
    /// </summary>
    public class PreactiveDiyViewResponseModel
    {
        [JsonProperty("titleDeedValidated")]
        public bool TitleDeedValidated { get; set; }
        [JsonProperty("idValidated")]
        public bool IdValidated { get; set; }
        [JsonProperty("advertPhotosValidated")]
        public bool AdvertPhotosValidated { get; set; }
    }

    /// <summary>
    /// Holds the assigned expert's name, image, phone and agent id as sent in the JSON.
    /// </summary>
    public class PropertyExpertResponseModel
    {
        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("agentId")]
        public int AgentId { get; set; }
    }
}
