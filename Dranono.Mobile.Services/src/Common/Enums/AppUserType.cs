/*
 * User kinds numbered 0 to 10, followed by alias names that reuse those numbers. For example,
 * Single and Seller both equal 2.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum AppUserType
    {
        Unknown = 0,
        LoggedOut = 1,
        SinglePropertySeller = 2,
        MultiplePropertySeller = 3,
        Buyer = 4,
        Landlord = 5,
        Tenant = 6,
        NewUser = 7,
        AppStart = 8,
        Vendor = 9,
        Agent = 10,

        /// <summary>
        /// Names the home page choice uses for the user types above.
        /// </summary>
        Anonymous = LoggedOut,
        /// <summary>
        /// Because aliases share values, turning 1 back into a name may give LoggedOut, Anonymous
        /// or NotRegistered. Compare values, not names.
        /// </summary>
        NotRegistered = LoggedOut,
        Single = SinglePropertySeller,
        Seller = SinglePropertySeller,
        Multiple = MultiplePropertySeller,
        NoProperty = Buyer,
        Onboarding = NewUser,
        Hop = NewUser
    }
}
