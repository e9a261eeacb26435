/*
 * Holds a buyer's position and finance answers for one property, read from JSON by key. The
 * nullable fields stay null when their key is missing or null, so an unanswered question stays
 * distinct from false or a default value.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class BuyerAdditionalDetailsResponseModel
    {
        [JsonProperty("propertyId")] 
        public int PropertyId { get; set; }

        [JsonProperty("propertyToSell")]
        public bool PropertyToSell { get; set; }

        [JsonProperty("mortgageRequired")]
        public bool MortgageRequired { get; set; }

        [JsonProperty("mortgageAgreementStatus")]
        public MortgageAgreementStatus? MortgageAgreementStatus { get; set; }
        
        [JsonProperty("cashSource")]
        public string CashSource { get; set; }

        /// <summary>
        /// MoveTimeframe and TimeOnMarket hold dates, not durations. The seller demo data sets them
        /// to three months after and two days before the offer time.
        /// </summary>
        [JsonProperty("moveTimeframe")]
        public DateTime? MoveTimeframe { get; set; }

        [JsonProperty("timeOnMarket")]
        public DateTime? TimeOnMarket { get; set; }

        [JsonProperty("saleProgression")]
        public SaleProgressOption? SaleProgression { get; set; }
        
        [JsonProperty("isInChain")]
        public bool? IsInChain { get; set; }

        [JsonProperty("chainTimeFrameAgreed")]
        public bool? ChainTimeFrameAgreed { get; set; }

        [JsonProperty("isPbConnected")]
        public bool IsPbConnected { get; set; }
        
        [JsonProperty("consentedForMAB")]
        public bool? ConsentedForMAB { get; set; }
    }
}
