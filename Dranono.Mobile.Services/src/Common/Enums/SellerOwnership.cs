/*
 * Numbered from 1, with OwnerOccupier at 1 through Other at 12, so 0 names no ownership.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum SellerOwnership
    {
        OwnerOccupier = 1,
        Landlord,
        Inherited,
        Investor,
        HolidayHomeOwner,
        Executor,
        PowerOfAttorney,
        NonUKResident,
        Company,
        Trust,
        Partnership,
        Other
    }
}
