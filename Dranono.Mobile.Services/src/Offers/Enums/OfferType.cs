/*
 * Which last offer to pick, with LastOfferAction as 0.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum OfferType
    {
        LastOfferAction = 0,
        BuyersLastOffer = 1,
        SellersLastResponse = 2
    }
}
