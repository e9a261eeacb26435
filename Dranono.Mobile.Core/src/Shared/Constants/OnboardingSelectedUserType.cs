namespace Dranono.Mobile.Shared.Constants
{
    /// <summary>
    /// Values kept under the "OnboardingUserType" cache key. HaveLiveProperty is the 5 that
    /// FirstSessionHelper stores for a user upgrading from an earlier install.
    /// </summary>
    public enum OnboardingSelectedUserType
    {
        HaveLiveProperty = 5
    }
}
