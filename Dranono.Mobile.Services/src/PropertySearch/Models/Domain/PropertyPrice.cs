/*
 * Carries a price as an optional figure, an optional range and display text.
 */
namespace Dranono.Mobile.Services.PropertySearch.Models.Domain
{
    public class PropertyPrice
    {
        public decimal? MarketPrice { get; set; }

        public PriceRange PriceRange { get; set; }

        public string PriceText { get; set; }
    }
}
