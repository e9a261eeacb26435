/*
 * SixMonths is 1 and OneYearOrMore is 2, so 0 names no term.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum LettingTerm
    {
        SixMonths = 1,
        OneYearOrMore
    }
}
