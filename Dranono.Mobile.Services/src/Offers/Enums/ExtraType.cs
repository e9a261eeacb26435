/*
 * Nine offer extras numbered 1 to 9; the default value 0 matches none of them.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum ExtraType
    {
        LegalCostsPaid = 1,
        MortgageSurveyPaid = 2,
        UtilityBillsPaid = 3,
        MovingCostsPaid = 4,
        ReducePrice = 5,
        ReduceRent = 6,
        ReducedDeposit = 7,
        SixMonthsRent = 8,
        HomeEmergencyCover = 9
    }
}
