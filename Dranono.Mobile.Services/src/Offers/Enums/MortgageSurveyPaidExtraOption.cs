/*
 * Uses 4 and 5; the utility and moving cost options continue at 6 to 9.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum MortgageSurveyPaidExtraOption
    {
        SetAmount = 4,
        FullUpToSetAmount = 5
    }
}
