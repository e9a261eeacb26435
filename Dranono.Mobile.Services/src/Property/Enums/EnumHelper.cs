/*
 * Turns three enums into display labels through switch-based extension methods; each returns a
 * fixed string for every listed value and a fallback for anything else, and none keeps state.
 */
namespace Dranono.Mobile.Services.Property.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// Takes a nullable Furnished, so it can be called on an unset value; null matches no case
        /// and, like any value not listed, falls through to the empty string.
        /// </summary>
        public static string ToFriendly(this Furnished? value)
        {
            switch (value)
            {
                case Furnished.Furnished:
                    return "Furnished";
                case Furnished.PartFurnished:
                    return "Part-Furnished";
                case Furnished.Unfurnished:
                    return "Unfurnished";
            }
            return "";
        }

        public static string ToFriendly(this PriceQualifier priceQualifier)
        {
            switch (priceQualifier)
            {
                // Default yields an empty string, so no qualifier text appears. A value outside
                // the listed ones instead reaches the default branch and gets visible placeholder
                // text.
                case PriceQualifier.Default:
                    return string.Empty;
                case PriceQualifier.FixedPrice:
                    return "Fixed Price";
                case PriceQualifier.From:
                    return "From";
                case PriceQualifier.GuidePrice:
                    return "Guide Price";
                case PriceQualifier.OffersInExcessOf:
                    return "Offers in excess of";
                case PriceQualifier.OffersOver:
                    return "Offers over";
                case PriceQualifier.Oiro:
                    return "Offers in the region of";
                case PriceQualifier.PartBuyPartRent:
                    return "Part Buy, Part Rent";
                case PriceQualifier.Poa:
                    return "Price on Application";
                case PriceQualifier.SaleByTender:
                    return "Sale by Tender";
                case PriceQualifier.SharedEquity:
                    return "Shared Equity";
                case PriceQualifier.SharedOwnership:
                    return "Shared Ownership";
                default:
                    return "Unknown price qualifier";
            }
        }

        public static string ToFriendly(this TrackedPropertyCategory value)
        {
            switch (value)
            {
                case TrackedPropertyCategory.InterestNoted:
                    return "Interest Noted";
                // Tracked is shown as "Saved Properties", not as its enum name; any other category
                // returns the empty string after the switch.
                case TrackedPropertyCategory.Tracked:
                    return "Saved Properties";
            }
            return "";
        }
    }
}
