/*
 * Describes a property under negotiation as read from JSON, including price data, region, rent
 * frequency, closing date and the last workflow step. MarketPriceFormatted turns the price fields
 * into display text through an IPriceFormatter taken from the IoC container. The container must
 * therefore be set up before that property is read.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class NegotiationPropertyModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("marketPrice")]
        public decimal? MarketPrice { get; set; }

        [JsonProperty("minAdvertPrice")]
        public decimal? MinAdvertPrice { get; set; }

        [JsonProperty("maxAdvertPrice")]
        public decimal? MaxAdvertPrice { get; set; }

        [JsonProperty("priceText")]
        public string PriceText { get; set; }

        [JsonProperty("regionType")]
        public RegionType? RegionType { get; set; }

        [JsonProperty("rentFrequency")]
        public RentFrequency? RentFrequency { get; set; }

        /// <summary>
        /// The JSON key timeZone maps to PropertyTimeZone, so renaming the property does not change
        /// the wire name.
        /// </summary>
        [JsonProperty("timeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }

        [JsonProperty("closingDate")]
        public DateTime? ClosingDate { get; set; }

        [JsonProperty("otherNotesOfInterestCount")]
        public int OtherNotesOfInterestCount { get; set; }

        [JsonProperty("lastActionCompleted")]
        public WorkflowStepType LastActionCompleted { get; set; }

        public bool HasClosingDate => ClosingDate.HasValue;

        public string MarketPriceFormatted
        {
            get
            {
                // The formatter is resolved on every read and not held by the model, so each
                // access performs a container lookup.
                var priceFormatter = IoC.Container.Get<IPriceFormatter>();
                var priceFormatted = priceFormatter.From(this.MarketPrice, this.MinAdvertPrice, this.MaxAdvertPrice, this.PriceText);

                // Formatting takes two passes. The first builds a price string from the market,
                // min and max prices and the price text, and the second combines that string with
                // RentFrequency, which may be null.
                return priceFormatter.From(priceFormatted, this.RentFrequency);
            }
        }
    }
}
