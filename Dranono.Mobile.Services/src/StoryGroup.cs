/*
 * Enumerates story groups, numbered 0 to 5 by position.
 */
namespace Dranono.Mobile.Services
{
    /// <summary>
    /// Groups used to select stories.
    /// </summary>
    public enum StoryGroup { HomepageBuyers, OnboardingBuyer, OnboardingSeller, OnboardingRenter, OnboardingExplorer, Availability,
        /// <summary>
        /// Aliases reuse those numbers, so Browser equals OnboardingExplorer, 4.
        /// </summary>
        Buyers = HomepageBuyers, Buyer = OnboardingBuyer, Seller = OnboardingSeller, Renter = OnboardingRenter, Browser = OnboardingExplorer }
}
