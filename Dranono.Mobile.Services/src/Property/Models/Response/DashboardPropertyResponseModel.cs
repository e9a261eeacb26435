/*
 * Maps a property summary from JSON and derives status flags from the last completed workflow
 * step. Most flags also check that a publish date is present, and IsExchanged checks the
 * contracts-exchanged date instead. The flags can overlap. A Publish step with ComingSoon set
 * makes both IsPreActive and IsLive true. A Completion step with a publish date makes both IsLet
 * and IsCompleted true. The computed flags have no setters, so deserialization never assigns them,
 * and each read recomputes them from the stored fields.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class DashboardPropertyResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("addressLine1")]
        public string AddressLine1 { get; set; }

        [JsonProperty("addressLine2")]
        public string AddressLine2 { get; set; }

        [JsonProperty("addressTown")]
        public string AddressTown { get; set; }

        [JsonProperty("addressCounty")]
        public string AddressCounty { get; set; }

        [JsonProperty("addressCountry")]
        public string AddressCountry { get; set; }

        [JsonProperty("addressPostcode")]
        public string AddressPostcode { get; set; }

        /// <summary>
        /// Every computed status flag below reads this step. The enum is non-nullable, so a missing
        /// JSON value leaves the member whose value is zero.
        /// </summary>
        [JsonProperty("lastActionCompleted")]
        public WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("marketPrice")]
        public decimal MarketPrice { get; set; }

        /// <summary>
        /// Only IsExchanged reads this date. It plays no part in the publish-based flags.
        /// </summary>
        [JsonProperty("contractsExchangedDate")]
        public DateTime? ContractsExchangedDate { get; set; }

        /// <summary>
        /// When this is null, IsPublished, IsLet, IsSold, IsCompleted and IsUnderOfferNotMarketed
        /// are all false, whatever the step. IsLive, IsPreActive, IsRemoved and the PendingEscrow
        /// case of IsSoldSubjectToEscrow ignore it.
        /// </summary>
        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }

        /// <summary>
        /// The type is non-nullable, so an absent value deserializes to default(DateTime) rather
        /// than null.
        /// </summary>
        [JsonProperty("lastActionDate")]
        public DateTime LastActionDate { get; set; }

        /// <summary>
        /// This is nullable, unlike ToLet on the other property models, so callers must handle
        /// null. None of the computed flags read it.
        /// </summary>
        [JsonProperty("toLet")]
        public bool? ToLet { get; set; }

        [JsonProperty("primaryImageUrl")]
        public string PrimaryImageUrl { get; set; }

        [JsonProperty("priceQualifier")]
        public PriceQualifier PriceQualifier { get; set; }

        [JsonProperty("rentFrequency")]
        public RentFrequency? RentFrequency { get; set; }

        [JsonProperty("regionType")]
        public string RegionType { get; set; }

        [JsonProperty("marketPriceFormatted")]
        public string MarketPriceFormatted { get; set; }

        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        /// <summary>
        /// The two advert price bounds are whole numbers, while MarketPrice is a decimal.
        /// </summary>
        [JsonProperty("minAdvertPrice")]
        public int MinAdvertPrice { get; set; }

        [JsonProperty("maxAdvertPrice")]
        public int MaxAdvertPrice { get; set; }

        /// <summary>
        /// This only matters for the Publish step in IsPreActive.
        /// </summary>
        [JsonProperty("comingSoon")]
        public bool ComingSoon { get; set; }

        /// <summary>
        /// This equals PublishDate.HasValue &amp;&amp; !IsRemoved. For example, a Suspend step with
        /// a publish date gives false, and an AcceptableOffer step with a publish date gives true.
        /// </summary>
        public bool IsPublished => PublishDate.HasValue && LastActionCompleted != WorkflowStepType.Withdraw && LastActionCompleted != WorkflowStepType.Suspend && LastActionCompleted != WorkflowStepType.SuspendByUser;

        /// <summary>
        /// Publish counts as pre-active only when ComingSoon is true. Such a property also
        /// satisfies IsLive, so callers that test both flags must decide which wins.
        /// </summary>
        public bool IsPreActive => LastActionCompleted == WorkflowStepType.BookValuation ||
                                   LastActionCompleted == WorkflowStepType.Valuation ||
                                   LastActionCompleted == WorkflowStepType.InstantValuation ||
                                   LastActionCompleted == WorkflowStepType.Instruct ||
                                   LastActionCompleted == WorkflowStepType.CreateAdvert ||
                                   LastActionCompleted == WorkflowStepType.AmendAdvert ||
                                   LastActionCompleted == WorkflowStepType.RejectAdvert ||
                                   LastActionCompleted == WorkflowStepType.DiyAdvertStarted ||
                                   LastActionCompleted == WorkflowStepType.DiyAdvertCreated ||
                                   LastActionCompleted == WorkflowStepType.DiyAdvertRejectAmendments ||
                                   LastActionCompleted == WorkflowStepType.DiyAdvertRejected ||
                                   LastActionCompleted == WorkflowStepType.DiyAdvertAmended ||
                                   LastActionCompleted == WorkflowStepType.Schedule ||
                                   LastActionCompleted == WorkflowStepType.SchedulePendingRegCert ||
                                   LastActionCompleted == WorkflowStepType.PublishPendingRegCert ||
                                   LastActionCompleted == WorkflowStepType.SchedulePendingContract ||
                                   LastActionCompleted == WorkflowStepType.PublishPendingContract ||
                                   (LastActionCompleted == WorkflowStepType.Publish && ComingSoon);

        /// <summary>
        /// No publish date is required here, so a Publish step with a null PublishDate is live but
        /// not IsPublished.
        /// </summary>
        public bool IsLive => LastActionCompleted == WorkflowStepType.Publish ||
                              LastActionCompleted == WorkflowStepType.UnderOffer ||
                              LastActionCompleted == WorkflowStepType.AcceptableOffer;

        /// <summary>
        /// Completion counts as let here and as completed in IsCompleted, and ToLet is not
        /// consulted. A completed sale with a publish date is therefore also reported as let.
        /// </summary>
        public bool IsLet => PublishDate.HasValue && (LastActionCompleted == WorkflowStepType.ApplicationReceived ||
                                                      LastActionCompleted == WorkflowStepType.LetSubjectToContract ||
                                                      LastActionCompleted == WorkflowStepType.Completion);

        public bool IsSold  => PublishDate.HasValue &&  LastActionCompleted == WorkflowStepType.SoldSubjectToContract;

        /// <summary>
        /// PendingEscrow qualifies even without a publish date. SoldSubjectToEscrow needs one.
        /// </summary>
        public bool IsSoldSubjectToEscrow => (PublishDate.HasValue && LastActionCompleted == WorkflowStepType.SoldSubjectToEscrow) || LastActionCompleted == WorkflowStepType.PendingEscrow;

        public bool IsCompleted => PublishDate.HasValue && LastActionCompleted == WorkflowStepType.Completion;

        /// <summary>
        /// This relies on ContractsExchangedDate rather than PublishDate.
        /// ContractsExchangedCoolingOffPeriod does not qualify here but feeds
        /// IsUnderOfferNotMarketed.
        /// </summary>
        public bool IsExchanged => ContractsExchangedDate.HasValue && LastActionCompleted == WorkflowStepType.ContractsExchanged;

        public bool IsUnderOfferNotMarketed => PublishDate.HasValue && (LastActionCompleted == WorkflowStepType.ContractsExchangedCoolingOffPeriod ||
                                                                        LastActionCompleted == WorkflowStepType.AcceptableOfferNotMarketed);

        /// <summary>
        /// These are the same three steps that IsPublished excludes.
        /// </summary>
        public bool IsRemoved => LastActionCompleted == WorkflowStepType.Withdraw ||
                                 LastActionCompleted == WorkflowStepType.Suspend ||
                                 LastActionCompleted == WorkflowStepType.SuspendByUser;
    }
}
