/*
 * Search listing status; values follow declaration order from 0, so inserting a member renumbers
 * every member after it.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    
    public enum ListingStatus
    {
        Active,
        Contingent,
        Pending,
        Sold,
        OffMarket,
        ComingSoon,
        UnderOffer,
        LetAgreed
    }  
}
