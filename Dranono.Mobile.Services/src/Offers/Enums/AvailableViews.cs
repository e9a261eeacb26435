/*
 * Seven views numbered 1 to 7, so the default value 0 matches none of them.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum AvailableViews
    {
        WhyWeUse = 1,
        TenancyAgreement = 2,
        Inventory = 3,
        CheckIn = 4,
        CheckOut = 5,
        Inspection = 6,
        Fees = 7
    }
}
