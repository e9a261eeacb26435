/*
 * Optional lower and upper market prices; either bound may be null.
 */
namespace Dranono.Mobile.Services.PropertySearch.Models.Domain
{
    public class PriceRange
    {
        public decimal? MinMarketPrice { get; set; }

        public decimal? MaxMarketPrice { get; set; }
    }
}
