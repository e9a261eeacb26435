/*
 * Holds a prepared valuation report for display. Prices are kept as strings and formatted by
 * prepending the current culture's currency symbol, plus a " pcm" suffix when the report or a
 * comparable is a let. The address is rebuilt from its parts rather than taken from Address, and
 * each ComparableProperty turns its enum type and market state into readable labels. Every
 * formatted property is computed on each read from the current field values and the current thread
 * culture.
 */
namespace Dranono.Mobile.Services.Valuations.Models.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    public class ValuationReportModel
    {
        public int Id { get; set; }

        public string AppointmentDate { get; set; }

        public string Expert { get; set; }

        public string ExpertPhoneNumber { get; set; }

        public string ExpertImageUrl { get; set; }

        public string ExpertEmail { get; set; }

        public string Address { get; set; }

        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Town { get; set; }

        public string County { get; set; }

        public string Postcode { get; set; }

        public string Country { get; set; }

        public string PropertyType { get; set; }

        public string PropertyStyle { get; set; }

        public string Parking { get; set; }

        public string DoubleGlazing { get; set; }

        public string CentralHeating { get; set; }

        public string Garden { get; set; }

        public string Garage { get; set; }

        public string Appeal { get; set; }

        public IList<string> Features { get; set; }

        public IList<string> KeyDrivers { get; set; }

        public string HalfMile { get; set; }

        public string SameType { get; set; }

        public string PricesFrom { get; set; }

        public string PricesTo { get; set; }

        public string ListPrice { get; set; }

        public string AchieveLowPrice { get; set; }

        public string AchieveHighPrice { get; set; }

        public int PropertyId { get; set; }

        public int OwnerId { get; set; }

        public int ExpertId { get; set; }

        public string OwnerName { get; set; }

        public bool IsInstructAvailable { get; set; }

        public IList<string> Locations { get; set; }

        public bool ForLet { get; set; }

        public bool ShowForExpert { get; set; }

        public int NumberOfBuyersInArea { get; set; }

        public int? AvExpertId { get; set; }

        public IList<ComparableProperty> ComparableProperties { get; set; }

        public string Comments { get; set; }

        public bool ShowComments { get; set; }

        public decimal PropertyListingCost { get; set; }

        /// <summary>
        /// Price strings are used as given, so digit grouping appears only if the string already
        /// has it. With a £ symbol, AchieveLowPrice "250,000" becomes "£250,000", and a null price
        /// leaves just the symbol.
        /// </summary>
        public string FormattedAchieveLowPrice => NumberFormatInfo.CurrentInfo.CurrencySymbol + AchieveLowPrice;

        public string FormattedAchieveHighPrice => NumberFormatInfo.CurrentInfo.CurrencySymbol + AchieveHighPrice;

        /// <summary>
        /// The " pcm" suffix depends only on ForLet. PriceRange joins low and high with " - " and
        /// adds the suffix once at the end, giving for example "£1,200 - £1,300 pcm" for a let.
        /// </summary>
        public string FormattedListPrice => NumberFormatInfo.CurrentInfo.CurrencySymbol + ListPrice + (ForLet ? @" pcm" : string.Empty);

        public string PriceRange => FormattedAchieveLowPrice + @" - " + FormattedAchieveHighPrice + (ForLet ? @" pcm" : string.Empty);

        /// <summary>
        /// Each non-blank part among Line1, Line2, Town and County is followed by ", ", while
        /// Postcode is appended bare. So Line1 "A", Town "B" and a blank Postcode give "A, B, "
        /// with the separator left at the end. Address and Country are not used.
        /// </summary>
        public string FormattedAddress
        {
            get
            {
                var addressBuilder = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(Line1))
                {
                    addressBuilder.Append(Line1 + @", ");
                }

                if (!string.IsNullOrWhiteSpace(Line2))
                {
                    addressBuilder.Append(Line2 + @", ");
                }

                if (!string.IsNullOrWhiteSpace(Town))
                {
                    addressBuilder.Append(Town + @", ");
                }

                if (!string.IsNullOrWhiteSpace(County))
                {
                    addressBuilder.Append(County + @", ");
                }

                if (!string.IsNullOrWhiteSpace(Postcode))
                {
                    addressBuilder.Append(Postcode);
                }

                return addressBuilder.ToString();
            }
        }

        /// <summary>
        /// A null or empty Appeal still yields the fixed lead-in text.
        /// </summary>
        public string FormattedAppeal => @"This property is fantastic for " + Appeal;

        public string PartnerDescription => ForLet ? @"Your Local Lettings Partner" : @"Your Local Property Partner";
    }

    /// <summary>
    /// A comparable sale or rental near the valued property; its price suffix and labels depend on
    /// MarketState and ComparablePropertyType.
    /// </summary>
    public class ComparableProperty
    {
        public int Id { get; set; }

        public string Address { get; set; }

        public string Features { get; set; }

        public decimal Price { get; set; }

        public DateTime Date { get; set; }

        public int Bedrooms { get; set; }

        public Enums.ComparablePropertyType ComparablePropertyType { get; set; }

        public Enums.PropertyMarketState MarketState { get; set; }

        /// <summary>
        /// N0 rounds to whole units with the current culture's grouping, so 1250.4 shows as £1,250
        /// under a £ symbol. " pcm" is added for both the Let and ToLet states.
        /// </summary>
        public string FormattedPrice => string.Format("{0}{1:N0}", NumberFormatInfo.CurrentInfo.CurrencySymbol, Price) + ((MarketState == Enums.PropertyMarketState.Let || MarketState == Enums.PropertyMarketState.ToLet) ? @" pcm" : string.Empty);

        public string HumanisedPropertyType
        {
            get
            {
                // Each listed type maps to a fixed label. Any other value, including an undefined
                // number cast to the enum, falls through to "Other".
                switch (ComparablePropertyType)
                {
                    case Enums.ComparablePropertyType.Detached:
                        return @"Detached house";
                    case Enums.ComparablePropertyType.SemiDetached:
                        return @"Semi detached house";
                    case Enums.ComparablePropertyType.Terraced:
                        return @"Terraced house";
                    case Enums.ComparablePropertyType.Flat:
                        return @"Flat";
                    case Enums.ComparablePropertyType.Maisonette:
                        return @"Maisonette";
                    case Enums.ComparablePropertyType.House:
                        return @"House";
                    case Enums.ComparablePropertyType.Unit:
                        return @"Unit";
                    case Enums.ComparablePropertyType.Duplex:
                        return @"Duplex";
                    case Enums.ComparablePropertyType.Townhouse:
                        return @"Townhouse";
                    case Enums.ComparablePropertyType.Apartment:
                        return @"Apartment";
                    case Enums.ComparablePropertyType.Land:
                        return @"Land";
                    case Enums.ComparablePropertyType.SingleFamily:
                        return @"Single family house";
                    case Enums.ComparablePropertyType.Condo:
                        return @"Condo";
                    case Enums.ComparablePropertyType.Townhome:
                        return @"Townhome";
                    case Enums.ComparablePropertyType.Manufactured:
                        return @"Manufactured";
                    case Enums.ComparablePropertyType.MultiFamily:
                        return @"Multi family house";
                    default:
                        return @"Other";
                }
            }
        }

        public string HumanisedStateAndDate
        {
            get
            {
                // Starts empty, so a state not listed below returns "" rather than null.
                var marketStateString = string.Empty;
                var showDate = false;

                // Only Sold and Let set showDate. OnMarket and ToLet share the "On the market"
                // label.
                switch (MarketState)
                {
                    case Enums.PropertyMarketState.Sold:
                        marketStateString = @"Sold";
                        showDate = true;
                        break;
                    case Enums.PropertyMarketState.OnMarket:
                    case Enums.PropertyMarketState.ToLet:
                        marketStateString = @"On the market";
                        break;
                    case Enums.PropertyMarketState.Let:
                        marketStateString = @"Let";
                        showDate = true;
                        break;
                    case Enums.PropertyMarketState.Active:
                        marketStateString = @"Active";
                        break;
                    case Enums.PropertyMarketState.Pending:
                        marketStateString = @"Pending";
                        break;
                }

                if (showDate)
                {
                    // In a custom format, "/" stands for the culture's date separator, so the
                    // output is day, month and four-digit year joined by that culture's character,
                    // which is not always a slash.
                    marketStateString += string.Format(@" {0:dd/MM/yyyy}", Date);
                }

                return marketStateString;
            }
        }
    }
}
