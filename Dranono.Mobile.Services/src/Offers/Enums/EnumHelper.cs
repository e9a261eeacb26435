/*
 * Extension methods that turn nullable offer enums into display text. Each switch maps the listed
 * members to a label, and sends null or any other value to an empty string, so callers can use the
 * result without a null check.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public static class EnumHelper
    {
        public static string ToFriendly(this CashSource? value)
            => value switch
            {
                CashSource.Sale => "Sale",
                CashSource.Savings => "Savings",
                _ => string.Empty
            };

        /// <summary>
        /// Returns each listed member's own name unchanged, for example ExtraAmountType.SingleValue
        /// gives "SingleValue".
        /// </summary>
        public static string ToFriendly(this ExtraAmountType? value)
            => value switch
            {
                ExtraAmountType.SetAmount => "SetAmount",
                ExtraAmountType.FullAmount => "FullAmount",
                ExtraAmountType.SingleValue => "SingleValue",
                ExtraAmountType.Gift => "Gift",
                ExtraAmountType.Percentage => "Percentage",
                ExtraAmountType.FixedValue => "FixedValue",
                _ => string.Empty
            };

        /// <summary>
        /// This is the only mapping here that puts spaces into its labels, for example
        /// TenantType.MainTenant gives "Main Tenant".
        /// </summary>
        public static string ToFriendly(this TenantType? value)
            => value switch
            {
                TenantType.MainTenant => "Main Tenant",
                TenantType.AdditionalTenant => "Additional Tenant",
                TenantType.AdditionalOccupier => "Additional Occupier",
                _ => string.Empty
            };

        public static string ToFriendly(this Tenure? value)
            => value switch
            {
                Tenure.Freehold => "Freehold",
                Tenure.Leasehold => "Leasehold",
                Tenure.ShareOfFreehold => "ShareOfFreehold",
                Tenure.SharedOwnership => "SharedOwnership",
                _ => string.Empty
            };
    }
}
