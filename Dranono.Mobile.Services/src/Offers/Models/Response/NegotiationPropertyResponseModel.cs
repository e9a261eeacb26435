/*
 * Property header for a negotiation: id, address, image URL, market price and a rent frequency
 * that may be null.
 */
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class NegotiationPropertyResponseModel
    {
        public int Id { get; set; }

        public string Address { get; set; }

        public string ImageUrl { get; set; }

        public decimal MarketPrice { get; set; }

        public RentFrequency? RentFrequency { get; set; }    
    }
}
