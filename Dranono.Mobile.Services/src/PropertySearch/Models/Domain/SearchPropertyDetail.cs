/*
 * Holds the full details of one searched property and derives display text from its raw fields.
 * Title and key features get their first letter upper-cased, the price shows POA or a formatted
 * price with rent frequency, and status and closing-date text are chosen from the sold, let, offer
 * and region flags. The closing date is converted into the listing's time zone when TimeZone
 * parses, and the key feature lines are built from the capitalised list.
 */
using System.Text;
using Dranono.Mobile.Services.Property.Models.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Models.Response;
using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Services.PropertySearch.Models.Domain
{

    public class SearchPropertyDetail : IBasePropertyModel
    {

        public int Id { get; set; }

        public string ListingId { get; set; }

        public int UserId { get; set; }

        public int LoggedInUserId { get; set; }

        public string Address { get; set; }

        public string Postcode { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public decimal MarketPrice { get; set; }

        public string PriceQualifier { get; set; }

        public bool ToLet { get; set; }

        public bool IsLive { get; set; }

        public string PrimaryImageUrl { get; set; }

        public string PrimaryImageThumbnail { get; set; }

        public IEnumerable<SearchPropertyDetailImage> Images { get; set; }

        public IEnumerable<PropertyListingExtra> Extras { get; set; }

        public IEnumerable<string> StarPoints { get; set; }

        public bool IsOwnedByPbEmployee { get; set; }

        public bool IsTracked { get; set; }

        public bool Viewed { get; set; }

        public string FloorplanUrl { get; set; }

        public Coordinate Location { get; set; }

        public RentFrequency? RentFrequency { get; set; }

        public bool UnderOffer { get; set; }

        public TenancyData Tenancy { get; set; }

        public StreetViewDataModel StreetViewData { get; set; }
        public long QueryTime { get; set; }

        public DateTime? ClosingDate { get; set; }

        public bool? HasUserNotedInterest { get; set; }

        public RegionType? RegionType { get; set; }

        /// <summary>
        /// Null and empty Extras both count as having none.
        /// </summary>
        public bool HasExtras => Extras != null && Extras.Any();

        public bool HasOpenDays { get; set; }
        public IList<NextOpenDay> NextOpenDays { get; set; }

        public string TimeZone { get; set; }
        public bool IsWithdrawn { get; set; }
        public bool Sold { get; set; }
        public String VideoTourUrl { get; set; }

        public bool HasTenureDetails { get; set; }
        public string TenureDetails { get; set; }

        public PropertyFeatures Features { get; set; }

        public PropertyExpert PropertyExpertData { get; set; }

        public PropertyPrice PropertyPrice { get; set; }

        public string FormattedTitle
        {
            get
            {
                if(string.IsNullOrEmpty(Title))
                {
                    return string.Empty;
                }

                // Only the first character is upper-cased and the rest kept as is, so "garden
                // flat" becomes "Garden flat".
                return Title.First().ToString().ToUpper() + Title.Substring(1);
            }
        }
        /// <summary>
        /// A null qualifier becomes an empty string, so the POA comparison below never sees null.
        /// </summary>
        public string ExtendedPriceQualifier => PriceQualifier ?? "" ;

        public string FormattedMarketingPrice
        {
            get
            {
                // An exact, case-sensitive match on POA replaces the price with that text; any
                // other qualifier falls through to the formatter along with the rent frequency.
                if (ExtendedPriceQualifier == "POA")
                {
                    return "POA";
                }

                return IoC.Container.Get<IPriceFormatter>().From(MarketPrice, RentFrequency);
            }
        }

        public string PropertyStatusDescriptor
        {
            get
            {
                // Order matters: a let property that is also flagged Sold must read as let agreed,
                // so that check comes before the plain Sold check, and Sold in turn outranks
                // UnderOffer.
                if (ToLet && Sold)
                {
                    return "Let agreed";
                }
                if (Sold)
                {
                    return "Sold Subject to Contract (SSTC)";
                }
                if (UnderOffer)
                {
                    return "Under Offer";
                }
                return string.Empty;
            }
        }

        public string ClosingDateDescriptor
        {
            get
            {
                // Text appears only for Scottish listings that are not sold and have a closing
                // date; otherwise the result is empty.
                if (IsScottish && !Sold && ClosingDate != null)
                {
                    IanaTimeZone? ianaTimeZone = null;

                    // When TimeZone does not parse, the zone stays null and the date is passed on
                    // without one.
                    if (IanaTimeZoneExtensions.TryParse(TimeZone, out var ianaResult))
                    {
                        ianaTimeZone = ianaResult;
                    }

                    var date = ClosingDate.Value.GetDateTimeExtended(ianaTimeZone);
                    var dateDescription = date.ToString(DateTimeFormat.LongDateAbbreviatedMonth, DateFormatStyle.Simple);
                    var timeDescription = date.ToString(DateTimeFormat.Time24_NoAMPM, DateFormatStyle.Simple);

                    // Line breaks split the message over four lines around the formatted date and
                    // 24-hour time.
                    return "A closing date\nhas been set for\n" + dateDescription + "\nat " + timeDescription;
                }

                return string.Empty;
            }
        }

        public List<string> StarPointsList
        {
            get
            {
                // A null StarPoints list yields an empty list rather than null, so callers can
                // index and count it.
                if (StarPoints != null)
                {
                    return FormatKeyFeatures();
                }

                return new List<string>();
            }
        }

        private List<string> FormatKeyFeatures()
        {
            var formattedKeyFeatures = new List<string>();
            foreach (var keyFeature in StarPoints)
            {
                // Empty entries are dropped.
                if (keyFeature.Length == 0)
                {
                    continue;
                }

                // Upper-cases just the first character, so "south facing" becomes "South facing".
                var firstChar = keyFeature.Substring(0, 1);
                var afterFirstChar = keyFeature.Substring(1, keyFeature.Length - 1);

                formattedKeyFeatures.Add(firstChar.ToUpper() + afterFirstChar);
            }
            return formattedKeyFeatures;
        }

        public string KeyFeaturesForPropertyDetails
        {
            get
            {
                var sb = new StringBuilder();
                // StarPointsList rebuilds the formatted list on every access, so each loop test
                // and index re-runs FormatKeyFeatures.
                for (int i = 0; i < StarPointsList.Count(); i++)
                {
                    // Each feature becomes its own " - " prefixed line ending in the platform
                    // newline; no features gives an empty string.
                    sb.AppendLine(" - " + StarPointsList[i]);
                }
                return sb.ToString();
            }
        }

        public bool IsScottish
        {
            get
            {
                // A null RegionType, or any other region, is not Scottish.
                if (RegionType == Common.Enums.RegionType.Scotland)
                    return true;

                return false;
            }
        }

    }
}
