/*
 * JSON-mapped summary of a property with computed display text. Title and FormattedPriceText are
 * derived on each read, and the price formatter comes from the IoC container, so it must be
 * registered before FormattedPriceText is accessed.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class SimplePropertyModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("address")]
        public SimpleAddressModel Address { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("bedrooms")]
        public int Bedrooms { get; set; }

        [JsonProperty("propertyStyleText")]
        public string PropertyStyleText { get; set; }

        [JsonProperty("askingPrice")]
        public decimal? AskingPrice { get; set; }

        [JsonProperty("priceText")]
        public string PriceText { get; set; }

        /// <summary>
        /// Kept as a raw string, not the PriceQualifier enum, so EnumHelper's ToFriendly does not
        /// apply to it directly.
        /// </summary>
        [JsonProperty("priceQualifier")]
        public string PriceQualifier { get; set; }

        [JsonProperty("isToLet")]
        public bool IsToLet { get; set; }

        [JsonProperty("owner")]
        public UserModel Owner { get; set; }

        [JsonProperty("negotiationExpert")]
        public UserModel NegotiationExpert { get; set; }

        [JsonProperty("rentFrequency")]
        public RentFrequency? RentFrequency { get; set; }

        [JsonProperty("lastActionCompleted")]
        public WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }

        public PropertyStatus Status { get; set; }
        /// <summary>
        /// With 3 bedrooms and style "Flat" this reads "3 bedroom Flat"; "bedroom" stays singular
        /// for any count, and 0 or fewer bedrooms gives the style text alone.
        /// </summary>
        public string Title => Bedrooms > 0 ? string.Format("{0} bedroom {1}", Bedrooms, PropertyStyleText) : PropertyStyleText;

        /// <summary>
        /// A null asking price is passed to the formatter as 0, along with the optional rent
        /// frequency.
        /// </summary>
        public string FormattedPriceText => IoC.Container.Get<IPriceFormatter>().From(AskingPrice.GetValueOrDefault(), RentFrequency);
        
        public bool HasAccompaniedViewings { get; set; }
    }
}
