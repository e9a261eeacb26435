/*
 * Listing kind with explicit values: selling is 1 and letting is 2.
 */
namespace Dranono.Mobile.Services.Customer.Enums
{
    public enum ListingType
    {
        Sell = 1,
        Let = 2
    }
}
