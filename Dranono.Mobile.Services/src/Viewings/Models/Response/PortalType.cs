/*
 * Property portals numbered 1 to 10; 0 is unnamed, so an unset value matches no portal.
 */
namespace Dranono.Mobile.Services.Viewings.Models.Response
{
    public enum PortalType
    {
        Rightmove = 1,
        Zoopla = 2,
        Globrix = 3,
        PrimeLocation = 4,
        PropertyPal = 5,
        PropertyNews = 6,
        S1Homes = 7,
        Domain = 8,
        RealEstate = 9,
        TradeMe = 10
    }
}
