/*
 * Kind of valuation listed; Upcoming is the only member, with value 0.
 */
namespace Dranono.Mobile.Services.Valuations.Enums
{
    public enum ValuationType
    {
    Upcoming
    };
}
