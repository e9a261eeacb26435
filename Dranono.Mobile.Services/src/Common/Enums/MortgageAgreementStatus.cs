/*
 * Numbered from 1, with NotYetArranged at 1 up to PreApproved at 4.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum MortgageAgreementStatus
    {
        NotYetArranged = 1,
        AgreedInPrinciple,
        PreQualified,
        PreApproved
    }
}
