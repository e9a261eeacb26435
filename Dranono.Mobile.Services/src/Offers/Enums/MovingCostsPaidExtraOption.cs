/*
 * Uses 8 and 9, after the utility bill options' 6 and 7.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum MovingCostsPaidExtraOption
    {
        SetAmount = 8,
        FullUpToSetAmount = 9
    }
}
