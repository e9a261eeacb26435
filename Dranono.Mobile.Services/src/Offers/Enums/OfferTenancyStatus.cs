/*
 * Steps of a tenancy offer, numbered 1 to 25: gas, move-in date, referencing, guarantor, upgrades,
 * the tenancy agreement and completion.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum OfferTenancyStatus
    {
        ConfirmGas = 1,
        AgreeMoveInDate = 2,
        TenantAgreeMoveInDate = 3,
        LandlordAgreeMoveInDate = 4,
        InitialReferencing = 5,
        ReferencingOrdered = 6,
        ReferencingApplicationPrepared = 7,
        ReferencingInProgress = 8,
        ReferencingGreen = 9,
        ReferencingBlue = 10,
        ReferencingRedDeclined = 11,
        ReferencingRedDelayed = 12,
        InitialGuarantor = 13,
        GuarantorOrdered = 14,
        GuarantorApplicationPrepared = 15,
        GuarantorInProgress = 16,
        GuarantorGreen = 17,
        GuarantorRedDeclined = 18,
        GuarantorRedDelayed = 19,
        /// <summary>
        /// 20 is unused, so TenancyUpgrades is 21; values are fixed and not taken from position.
        /// </summary>
        TenancyUpgrades = 21,
        WaitingOnTenantsContribution = 22,
        ConfirmTenancyAgreement = 23,
        FinaliseTenancyAgreement = 24,
        Complete = 25
    }
}
