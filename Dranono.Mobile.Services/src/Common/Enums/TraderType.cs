/*
 * Lists kinds of trader. None comes first, so it has the value 0 and is what an unset TraderType
 * holds.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum TraderType
    {
        None,
        LimitedCompany,
        SoleTrader
    }
}
