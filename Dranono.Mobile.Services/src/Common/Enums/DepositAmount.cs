/*
 * Same members and values as Deposit, yet moving between the two types needs a cast.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum DepositAmount
    {
        OneMonth,
        OneAndHalfMonths,
        TwoMonths
    }
}
