/*
 * Shapes the JSON body for booking a viewing identified by appointment and viewing ids, carrying
 * the property, start time, customer phone details, optional tenant or buyer data and a process
 * string. Unlike the provisional request, it has no end time and no new-user block, and its ids
 * are non-nullable Guids. Its nested buyer and tenant types match those in
 * BookViewingProvisionalRequestModel field for field but are separate classes, so instances cannot
 * be passed between the two requests without copying.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Common.Models.Request.Viewings
{
    public class BookViewingRequestModel
    {
        /// <summary>
        /// Non-nullable Guid; if left unset it holds Guid.Empty, not null, and the same holds for
        /// ViewingId.
        /// </summary>
        [JsonProperty("appointmentId")]
        public Guid AppointmentId { get; set; }

        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        /// <summary>
        /// Only the start is sent; this request has no EventEnd.
        /// </summary>
        [JsonProperty("eventStart")]
        public DateTime EventStart { get; set; }

        [JsonProperty("contactDetails")]
        public ViewingCustomerContactDetailsInputModel ContactDetails { get; set; }

        [JsonProperty("tenantAdditionalData")]
        public ViewingTenantAdditionalDataInputModel TenantAdditionalData { get; set; }

        [JsonProperty("buyerAdditionalData")]
        public ViewingBuyerAdditionalDataInputModel BuyerAdditionalData { get; set; }

        /// <summary>
        /// Free-form string with no set of allowed values defined in this class.
        /// </summary>
        [JsonProperty("process")]
        public string Process { get; set; }

        [JsonProperty("viewingId")]
        public Guid ViewingId { get; set; }

        public class ViewingBuyerAdditionalDataInputModel
        {
            [JsonProperty("hasPortfolio")]
            public bool? HasPortfolio { get; set; }

            [JsonProperty("mortgageRequired")]
            public bool MortgageRequired { get; set; }

            [JsonProperty("mortgageStatus")]
            public MortgageAgreementStatus? MortgageStatus { get; set; }

            /// <summary>
            /// Non-nullable, so if unset it holds DateTime.MinValue, while the tenant block's
            /// MoveTimeframe can be null.
            /// </summary>
            [JsonProperty("moveTimeframe")]
            public DateTime MoveTimeframe { get; set; }

            [JsonProperty("propertyToSell")]
            public bool PropertyToSell { get; set; }

            /// <summary>
            /// Not linked to PropertyToSell here; both may be sent in any combination.
            /// </summary>
            [JsonProperty("saleProgression")]
            public SaleProgressOption? SaleProgression { get; set; }

            [JsonProperty("timeOnMarket")]
            public DateTime? TimeOnMarket { get; set; }

            [JsonProperty("viewingPurpose")]
            public ViewingPurpose ViewingPurpose { get; set; }

            [JsonProperty("investmentConsented")]
            public bool? InvestmentConsented { get; set; }
        }

        public class ViewingCustomerContactDetailsInputModel
        {
            [JsonProperty("phoneHome")]
            public string PhoneHome { get; set; }

            [JsonProperty("phoneOther")]
            public string phoneMobile { get; set; }

            [JsonProperty("phoneMobile")]
            public string PhoneMobile { get; set; }

            [JsonProperty("primaryContactNumber")]
            public ContactNumberType PrimaryContactNumber { get; set; }
        }

        public class ViewingTenantAdditionalDataInputModel
        {
            [JsonProperty("moveTimeframe")]
            public DateTime? MoveTimeframe { get; set; }

            /// <summary>
            /// Only compile-time warnings come from [Obsolete]; "terms" is still serialized next to
            /// "lettingTerms".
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

            [JsonProperty("otherPets")]
            public string OtherPets { get; set; }
        }
    }
}
