/*
 * Carries a buyer's position, finance and move details, each mapped to a camelCase JSON key. The
 * nullable booleans and dates let an unanswered question stay null instead of reading as false or
 * a default date.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class BuyerAdditionalDetailsModel
    {
        [JsonProperty("buyingPosition")]
        public string BuyingPosition { get; set; }

        [JsonProperty("financialPosition")]
        public string FinancialPosition { get; set; }

        [JsonProperty("isPbConnected")]
        public bool? IsPbConnected { get; set; }

        /// <summary>
        /// MoveTimeframe holds a date while MoveTimeFrameText holds free text. The two are read
        /// independently, and either may be absent.
        /// </summary>
        [JsonProperty("moveTimeframe")]
        public DateTime? MoveTimeframe { get; set; }

        [JsonProperty("moveTimeFrameText")]
        public string MoveTimeFrameText { get; set; }

        [JsonProperty("isInChain")]
        public bool? IsInChain { get; set; }

        [JsonProperty("propertyToSell")]
        public bool? PropertyToSell { get; set; }

        /// <summary>
        /// Not nullable, so a missing key leaves it at 0.
        /// </summary>
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("mortgageRequired")]
        public bool? MortgageRequired { get; set; }

        /// <summary>
        /// Nullable enums stay null when the JSON key is missing or null.
        /// </summary>
        [JsonProperty("mortgageAgreementStatus")]
        public MortgageAgreementStatus? MortgageAgreementStatus { get; set; }

        [JsonProperty("cashSource")]
        public string CashSource { get; set; }

        [JsonProperty("timeOnMarket")]
        public DateTime? TimeOnMarket { get; set; }

        [JsonProperty("saleProgression")]
        public SaleProgressOption? SaleProgression { get; set; }

        [JsonProperty("chainTimeFrameAgreed")]
        public bool? ChainTimeFrameAgreed { get; set; }

        [JsonProperty("consentedForMAB")]
        public bool? ConsentedForMAB { get; set; }
    }
}
