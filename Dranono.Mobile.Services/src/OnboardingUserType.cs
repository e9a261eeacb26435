/*
 * Onboarding user kinds; None and Browser are aliases of Unknown and Explorer.
 */
namespace Dranono.Mobile.Services
{
    public enum OnboardingUserType { Unknown, Seller, Buyer, Renter, Explorer, Skipper, None = Unknown, Browser = Explorer }
}
