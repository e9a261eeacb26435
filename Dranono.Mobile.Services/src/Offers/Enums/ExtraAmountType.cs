/*
 * Six amount kinds numbered 1 to 6; 0 matches no member.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum ExtraAmountType
    {
        SetAmount = 1,
        FullAmount = 2,
        SingleValue = 3,
        Gift = 4,
        Percentage = 5,
        FixedValue = 6
    }
}
