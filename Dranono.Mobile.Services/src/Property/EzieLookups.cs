/*
 * Static lookup tables that pair human-readable labels with the values stored or sent for them.
 * They cover price qualifiers, rent frequencies, extra durations, money amounts, audiences and the
 * "paid extra" option enums. Every member is a public static field that is not readonly, so the
 * tables are shared process-wide and any caller can change or replace them. Each table is filled
 * by a collection initializer when the class is first used. A repeated key would make that
 * initializer throw and leave the type unusable.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Property
{
    public class EzieLookups
    {
        /// <summary>
        /// Label on the left, qualifier code on the right. The table is built as a dictionary, so
        /// labels must be unique, and then flattened into a list of key-value pairs.
        /// </summary>
        public static List<KeyValuePair<string, string>> PriceQualifiers = new Dictionary<string, string>()
        {
            {"-None-", "Default"},
            {"POA", "Poa"},
            {"Guide Price", "GuidePrice"},
            {"Fixed Price", "FixedPrice"},
            {"Offers in excess of", "OffersInExcessOf"},
            {"OIRO", "Oiro"},
            {"Sale by Tender", "SaleByTender"},
            {"From", "From"},
            {"Shared Ownership", "SharedOwnership"},
            {"Offers over", "OffersOver" },
            { "Part Buy, Part Rent", "PartBuyPartRent" },
            { "Shared Equity", "SharedEquity" }
        }.ToList();

        /// <summary>
        /// Label and value are the same string for both frequencies.
        /// </summary>
        public static Dictionary<string, string> RentFrequencies = new Dictionary<string, string>()
        {
            {"Monthly", "Monthly"},
            {"Weekly", "Weekly"},
        };

        /// <summary>
        /// Values are whole days, except -1, which is paired with "Until further notice", so a
        /// value is not always a positive day count.
        /// </summary>
        public static Dictionary<string, int> ExtraDurations = new Dictionary<string, int>()
        {
            {"1 day", 1},
            {"2 days", 2},
            {"3 days", 3},
            {"4 days", 4},
            {"5 days", 5},
            {"6 days", 6},
            {"7 days", 7},
            {"Until further notice", -1}
        };

        /// <summary>
        /// Values are in days, not weeks; for example, "3 weeks" is 3 × 7 = 21. As in
        /// ExtraDurations, -1 is used for "Until further notice".
        /// </summary>
        public static Dictionary<string, int> ExtraWeekDurations = new Dictionary<string, int>
        {
            {"1 week", 7},
            {"2 weeks", 14},
            {"3 weeks", 21},
            {"4 weeks", 28},
            {"5 weeks", 35},
            {"6 weeks", 42},
            {"7 weeks", 49},
            {"8 weeks", 56},
            {"Until further notice", -1}
        };

        /// <summary>
        /// Whole-pound amounts from 100 to 600 in steps of 100, with the label being the amount
        /// prefixed by a pound sign.
        /// </summary>
        public static Dictionary<string, int> LegalCostsPaidExtraValues = new Dictionary<string, int>
        {
           {"£100", 100},
           {"£200", 200},
           {"£300", 300},
           {"£400", 400},
           {"£500", 500},
           {"£600", 600}
        };

        /// <summary>
        /// Whole-pound amounts from 50 to 1000 in steps of 50, twenty entries in all.
        /// </summary>
        public static Dictionary<string, int> MortgageSurveyPaidExtraValues = new Dictionary<string, int>
        {
            {"£50", 50},
            {"£100", 100},
            {"£150", 150},
            {"£200", 200},
            {"£250", 250},
            {"£300", 300},
            {"£350", 350},
            {"£400", 400},
            {"£450", 450},
            {"£500", 500},
            {"£550", 550},
            {"£600", 600},
            {"£650", 650},
            {"£700", 700},
            {"£750", 750},
            {"£800", 800},
            {"£850", 850},
            {"£900", 900},
            {"£950", 950},
            {"£1000", 1000}
        };

        /// <summary>
        /// The codes 1 to 3 are also the keys of AudienceDescriptions, so the two tables must be
        /// changed together.
        /// </summary>
        public static Dictionary<string, int> AudienceValues = new Dictionary<string, int>()
        {
            {"Everyone", 1 },
            {"Already Viewed", 2},
            {"Tracking", 3}
        };

        /// <summary>
        /// Looked up by the code from AudienceValues. For example, "Tracking" gives 3, which gives
        /// the tracking sentence here.
        /// </summary>
        public static Dictionary<int, string> AudienceDescriptions = new Dictionary<int, string>()
        {
            {1, "This extra will be visible to everyone who see your property advert."},
            {2, "This extra will be visible to everyone who has already viewed your property."},
            {3, "This extra will be visible to everyone who is tracking your property."}
        };

        /// <summary>
        /// The same two labels appear in all three option tables, but each table maps them to its
        /// own enum type.
        /// </summary>
        public static Dictionary<string, MortgageSurveyPaidExtraOption> MortgageSurveyPaidExtraOptions =
            new Dictionary<string, MortgageSurveyPaidExtraOption>()
            {
                { "Set amount", MortgageSurveyPaidExtraOption.SetAmount },
                { "Full, up to a set amount", MortgageSurveyPaidExtraOption.FullUpToSetAmount },
            };

        public static Dictionary<string, UtilityBillsPaidExtraOption> UtilityBillsPaidExtraOptions =
            new Dictionary<string, UtilityBillsPaidExtraOption>()
            {
                { "Set amount", UtilityBillsPaidExtraOption.SetAmount },
                { "Full, up to a set amount", UtilityBillsPaidExtraOption.FullUpToSetAmount },
            };

        public static Dictionary<string, MovingCostsPaidExtraOption> MovingCostsPaidExtraOptions =
            new Dictionary<string, MovingCostsPaidExtraOption>()
            {
                { "Set amount", MovingCostsPaidExtraOption.SetAmount },
                { "Full, up to a set amount", MovingCostsPaidExtraOption.FullUpToSetAmount },
            };
    }
}
