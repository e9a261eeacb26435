/*
 * Uses 6 and 7, after the mortgage survey options' 4 and 5.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum UtilityBillsPaidExtraOption
    {
        SetAmount = 6,
        FullUpToSetAmount = 7
    }
}
