/*
 * Groups the price figures of a property as nullable decimals, with the displayed price text and
 * qualifier beside them; it holds no logic.
 */
namespace Dranono.Mobile.Services.PropertySearch.Models.Response
{
    public class PriceData
    {
        public decimal? Price { get; set; }
        public decimal? PreviousPrice { get; set; }
        public decimal? OriginalPrice { get; set; }
        public decimal? ListPrice { get; set; }
        public decimal? MinMarketPrice { get; set; }
        public decimal? MaxMarketPrice { get; set; }
        public string PriceText { get; set; }
        public string PriceQualifier { get; set; }
    }
}
