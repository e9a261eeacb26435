/*
 * Three Legionnaires risk assessment choices, numbered 1 to 3.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum LegionnairesRiskAssessmentOption
    {
        AuthoriseDranonoToArrange = 1,
        EmailedAssessment = 2,
        WillSupply = 3
    }
}
