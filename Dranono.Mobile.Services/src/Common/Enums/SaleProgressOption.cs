/*
 * NotOnTheMarket is 0 and the default; OnTheMarket is 1 and SSTC is 2.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum SaleProgressOption
    {
        NotOnTheMarket = 0,
        OnTheMarket,
        SSTC
    }

}
