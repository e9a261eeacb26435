/*
 * Numbered origins of a consent update; request helpers send the member name.
 */
namespace Dranono.Mobile.Services.Account.Enums
{
    public enum ConsentSourceTypes
    {
        PrivacyDashboard = 1,
        Valuations = 2,
        Offers = 3,
        Registration = 4,
        Mab = 5
    }
}
