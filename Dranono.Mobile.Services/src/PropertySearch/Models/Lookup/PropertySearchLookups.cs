/*
 * Holds the fixed option lists a property search offers: styles, property types, search radii,
 * bedroom counts, and sale and rent price bounds. Every list except the styles is a sequence of
 * IntegerValuePair entries, and the two lookup methods at the end find an entry by its Value. The
 * bedroom lists and styles are built once in the static constructor. The type and radius lists are
 * built by SetUp, which the constructor calls and RefreshLocate can call again to replace them.
 * The four price lists are built lazily on their first read and then cached in private fields.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.PropertySearch.Enums;

#endregion

namespace Dranono.Mobile.Services.PropertySearch.Models.Lookup
{
    /// <summary>
    /// All members are static, so every caller shares one set of lists for the life of the process.
    /// </summary>
    public class PropertySearchLookups
    {
        /// <summary>
        /// Maps a style label to the value sent with a search. The Any entry maps to null, which
        /// leaves no style value for that choice.
        /// </summary>
        public static Dictionary<string, string> PropertyStyles;
        /// <summary>
        /// Reassigned to a new list each time SetUp runs, so code that kept an earlier reference
        /// keeps reading the old list.
        /// </summary>
        public static IList<IntegerValuePair> PropertySearchRadiusList;
        /// <summary>
        /// Like the radius list, replaced with a new instance on every SetUp call.
        /// </summary>
        public static IList<IntegerValuePair> PropertyTypesList;

        /// <summary>
        /// Backing fields for the lazily built price lists. Each is null until its property is
        /// first read, and is never reset by the code here.
        /// </summary>
        private static IList<IntegerValuePair> _minSalePriceRangeOptionsList;
        private static IList<IntegerValuePair> _maxSalePriceRangeOptionsList;
        private static IList<IntegerValuePair> _minRentPriceRangeOptionsList;
        private static IList<IntegerValuePair> _maxRentPriceRangeOptionsList;

        /// <summary>
        /// Public and writable, and built only once in the static constructor. RefreshLocate does
        /// not rebuild them.
        /// </summary>
        public static IList<IntegerValuePair> MinBedroomRangeOptionsList;
        public static IList<IntegerValuePair> MaxBedroomRangeOptionsList;

        /// <summary>
        /// Runs once, before the first use of any static member, so the bedroom lists, styles, type
        /// list and radius list already exist when a caller first touches the class. A duplicate
        /// key in the PropertyStyles initializer would make Dictionary.Add throw here, and the
        /// whole type would then be unusable through a TypeInitializationException.
        /// </summary>
        static PropertySearchLookups()
        {
            // Keys are display labels and values are enum member names. For three keys the label
            // is just the enum name. The semi-detached key is written out with a hyphen, while its
            // value is still the enum name SemiDetached.
            PropertyStyles = new Dictionary<string, string>()
            {
                {PropertyStyle.Any.ToString(), null},
                {PropertyStyle.Detached.ToString(), PropertyStyle.Detached.ToString()},
                {"Semi-detached",PropertyStyle.SemiDetached.ToString()},
                {PropertyStyle.Terraced.ToString(), PropertyStyle.Terraced.ToString()},
            };
            // The first entry uses int.MinValue for the "No min" choice, which is below every real
            // count. It is followed by 0 labelled "Studio" and then 1 to 10 in ascending order, so
            // the list is sorted by value.
            MinBedroomRangeOptionsList = new List<IntegerValuePair>
            {
                new IntegerValuePair(int.MinValue, "No min"),
                new IntegerValuePair(0, "Studio"),
                new IntegerValuePair(1, "1"),
                new IntegerValuePair(2, "2"),
                new IntegerValuePair(3, "3"),
                new IntegerValuePair(4, "4"),
                new IntegerValuePair(5, "5"),
                new IntegerValuePair(6, "6"),
                new IntegerValuePair(7, "7"),
                new IntegerValuePair(8, "8"),
                new IntegerValuePair(9, "9"),
                new IntegerValuePair(10, "10")
            };
            // Holds the same values as the minimum list and differs only in the first label. Any
            // bedroom value found in one list is therefore also found in the other.
            MaxBedroomRangeOptionsList = new List<IntegerValuePair>
            {
                new IntegerValuePair(int.MinValue, "No max"),
                new IntegerValuePair(0, "Studio"),
                new IntegerValuePair(1, "1"),
                new IntegerValuePair(2, "2"),
                new IntegerValuePair(3, "3"),
                new IntegerValuePair(4, "4"),
                new IntegerValuePair(5, "5"),
                new IntegerValuePair(6, "6"),
                new IntegerValuePair(7, "7"),
                new IntegerValuePair(8, "8"),
                new IntegerValuePair(9, "9"),
                new IntegerValuePair(10, "10")
            };
            // Builds the type and radius lists last. Their order relative to the bedroom lists
            // does not matter, because none of these lists reads another.
            SetUp();
        }

        /// <summary>
        /// Rebuilds only the type and radius lists by calling SetUp again. The bedroom, style and
        /// price lists keep the instances they already have.
        /// </summary>
        public static void RefreshLocate()
        {
            // Each call creates fresh lists with the same values, because the labels come from the
            // same enum names each time.
            SetUp();
        }
       
        /// <summary>
        /// Called from the static constructor and from RefreshLocate. It assigns new list objects
        /// instead of clearing the existing ones in place.
        /// </summary>
        private static void SetUp()
        {
                // Labels are the PropertyTypeUk member names as returned by ToString. Any uses
                // int.MinValue and the other types use 1 to 6, so no type has the value 0.
                PropertyTypesList =new List<IntegerValuePair>
                {
                  new IntegerValuePair(int.MinValue, PropertyTypeUk.Any.ToString()),
                  new IntegerValuePair(1, PropertyTypeUk.House.ToString()),
                  new IntegerValuePair(2, PropertyTypeUk.Bungalow.ToString()),
                  new IntegerValuePair(3, PropertyTypeUk.Flat.ToString()),
                  new IntegerValuePair(4, PropertyTypeUk.Land.ToString()),
                  new IntegerValuePair(5, PropertyTypeUk.Commercial.ToString()),
                  new IntegerValuePair(6, PropertyTypeUk.Other.ToString())
                };

                // Values are the distances in the labels: 1, 2, 3, 5, 10, 20 and 30 miles. There
                // is no entry for 4, so looking up 4 finds nothing. There is also no "no limit"
                // entry at int.MinValue, unlike the other lists.
                PropertySearchRadiusList = new List<IntegerValuePair>()
                {
                    new IntegerValuePair(1, "Within 1 mile"),
                    new IntegerValuePair(2, "Within 2 miles"),
                    new IntegerValuePair(3, "Within 3 miles"),
                    new IntegerValuePair(5, "Within 5 miles"),
                    new IntegerValuePair(10, "Within 10 miles"),
                    new IntegerValuePair(20, "Within 20 miles"),
                    new IntegerValuePair(30, "Within 30 miles")
                };
        }        

        /// <summary>
        /// Returns one cached list. The first read builds it, and every later read returns the same
        /// instance, so changes made through the returned IList are seen by all callers.
        /// </summary>
        public static IList<IntegerValuePair> MinSalePriceRangeOptionsList
        {
            get
            {
                // A null field is the only sign that the list has not been built yet.
                if (_minSalePriceRangeOptionsList == null)
                {
                    // After the int.MinValue "No min" entry, values rise from 50,000 to
                    // 20,000,000, which is well below int.MaxValue. The steps grow with price:
                    // 10,000 up to 300,000 with 125,000 and 175,000 added, then 25,000 up to
                    // 500,000, 50,000 up to 700,000, 100,000 up to 1,000,000, and wider steps
                    // after that.
                    _minSalePriceRangeOptionsList = new List<IntegerValuePair>
                        {
                            new IntegerValuePair(int.MinValue, "No min"),
                        	new IntegerValuePair(50000, "£50,000"),
                            new IntegerValuePair(60000, "£60,000"),
                            new IntegerValuePair(70000, "£70,000"),
                            new IntegerValuePair(80000, "£80,000"),
                            new IntegerValuePair(90000, "£90,000"),
                            new IntegerValuePair(100000, "£100,000"),
                            new IntegerValuePair(110000, "£110,000"),
                            new IntegerValuePair(120000, "£120,000"),
                            new IntegerValuePair(125000, "£125,000"),
                            new IntegerValuePair(130000, "£130,000"),
                            new IntegerValuePair(140000, "£140,000"),
                            new IntegerValuePair(150000, "£150,000"),
                            new IntegerValuePair(160000, "£160,000"),
                            new IntegerValuePair(170000, "£170,000"),
                            new IntegerValuePair(175000, "£175,000"),
                            new IntegerValuePair(180000, "£180,000"),
                            new IntegerValuePair(190000, "£190,000"),
                            new IntegerValuePair(200000, "£200,000"),
                            new IntegerValuePair(210000, "£210,000"),
                            new IntegerValuePair(220000, "£220,000"),
                            new IntegerValuePair(230000, "£230,000"),
                            new IntegerValuePair(240000, "£240,000"),
                            new IntegerValuePair(250000, "£250,000"),
                            new IntegerValuePair(260000, "£260,000"),
                            new IntegerValuePair(270000, "£270,000"),
                            new IntegerValuePair(280000, "£280,000"),
                            new IntegerValuePair(290000, "£290,000"),
                            new IntegerValuePair(300000, "£300,000"),
                            new IntegerValuePair(325000, "£325,000"),
                            new IntegerValuePair(350000, "£350,000"),
                            new IntegerValuePair(375000, "£375,000"),
                            new IntegerValuePair(400000, "£400,000"),
                            new IntegerValuePair(425000, "£425,000"),
                            new IntegerValuePair(450000, "£450,000"),
                            new IntegerValuePair(475000, "£475,000"),
                            new IntegerValuePair(500000, "£500,000"),
                            new IntegerValuePair(550000, "£550,000"),
                            new IntegerValuePair(600000, "£600,000"),
                            new IntegerValuePair(650000, "£650,000"),
                            new IntegerValuePair(700000, "£700,000"),
                            new IntegerValuePair(800000, "£800,000"),
                            new IntegerValuePair(900000, "£900,000"),
                            new IntegerValuePair(1000000, "£1,000,000"),
                            new IntegerValuePair(1250000, "£1,250,000"),
                            new IntegerValuePair(1500000, "£1,500,000"),
                            new IntegerValuePair(1750000, "£1,750,000"),
                            new IntegerValuePair(2000000, "£2,000,000"),
                            new IntegerValuePair(2500000, "£2,500,000"),
                            new IntegerValuePair(3000000, "£3,000,000"),
                            new IntegerValuePair(4000000, "£4,000,000"),
                            new IntegerValuePair(5000000, "£5,000,000"),
                            new IntegerValuePair(7500000, "£7,500,000"),
                            new IntegerValuePair(10000000, "£10,000,000"),
                            new IntegerValuePair(15000000, "£15,000,000"),
                            new IntegerValuePair(20000000, "£20,000,000")
                        };
                }
                // On every call after the first, the null check is skipped and this cached
                // instance is returned.
                return _minSalePriceRangeOptionsList;
            }
        }

        /// <summary>
        /// Built lazily in the same way as the minimum sale list and cached in its own field, so
        /// the two lists are separate objects.
        /// </summary>
        public static IList<IntegerValuePair> MaxSalePriceRangeOptionsList
        {
            get
            {
                // Has the same null-means-unbuilt rule as the other lazy properties.
                if (_maxSalePriceRangeOptionsList == null)
                {
                    // Has exactly the same values as the minimum sale list. Only the first label
                    // differs, "No max" instead of "No min". So a value such as 250,000 has the
                    // same label in both lists.
                    _maxSalePriceRangeOptionsList = new List<IntegerValuePair>
                        {
                            new IntegerValuePair(int.MinValue, "No max"),
                        	new IntegerValuePair(50000, "£50,000"),
                            new IntegerValuePair(60000, "£60,000"),
                            new IntegerValuePair(70000, "£70,000"),
                            new IntegerValuePair(80000, "£80,000"),
                            new IntegerValuePair(90000, "£90,000"),
                            new IntegerValuePair(100000, "£100,000"),
                            new IntegerValuePair(110000, "£110,000"),
                            new IntegerValuePair(120000, "£120,000"),
                            new IntegerValuePair(125000, "£125,000"),
                            new IntegerValuePair(130000, "£130,000"),
                            new IntegerValuePair(140000, "£140,000"),
                            new IntegerValuePair(150000, "£150,000"),
                            new IntegerValuePair(160000, "£160,000"),
                            new IntegerValuePair(170000, "£170,000"),
                            new IntegerValuePair(175000, "£175,000"),
                            new IntegerValuePair(180000, "£180,000"),
                            new IntegerValuePair(190000, "£190,000"),
                            new IntegerValuePair(200000, "£200,000"),
                            new IntegerValuePair(210000, "£210,000"),
                            new IntegerValuePair(220000, "£220,000"),
                            new IntegerValuePair(230000, "£230,000"),
                            new IntegerValuePair(240000, "£240,000"),
                            new IntegerValuePair(250000, "£250,000"),
                            new IntegerValuePair(260000, "£260,000"),
                            new IntegerValuePair(270000, "£270,000"),
                            new IntegerValuePair(280000, "£280,000"),
                            new IntegerValuePair(290000, "£290,000"),
                            new IntegerValuePair(300000, "£300,000"),
                            new IntegerValuePair(325000, "£325,000"),
                            new IntegerValuePair(350000, "£350,000"),
                            new IntegerValuePair(375000, "£375,000"),
                            new IntegerValuePair(400000, "£400,000"),
                            new IntegerValuePair(425000, "£425,000"),
                            new IntegerValuePair(450000, "£450,000"),
                            new IntegerValuePair(475000, "£475,000"),
                            new IntegerValuePair(500000, "£500,000"),
                            new IntegerValuePair(550000, "£550,000"),
                            new IntegerValuePair(600000, "£600,000"),
                            new IntegerValuePair(650000, "£650,000"),
                            new IntegerValuePair(700000, "£700,000"),
                            new IntegerValuePair(800000, "£800,000"),
                            new IntegerValuePair(900000, "£900,000"),
                            new IntegerValuePair(1000000, "£1,000,000"),
                            new IntegerValuePair(1250000, "£1,250,000"),
                            new IntegerValuePair(1500000, "£1,500,000"),
                            new IntegerValuePair(1750000, "£1,750,000"),
                            new IntegerValuePair(2000000, "£2,000,000"),
                            new IntegerValuePair(2500000, "£2,500,000"),
                            new IntegerValuePair(3000000, "£3,000,000"),
                            new IntegerValuePair(4000000, "£4,000,000"),
                            new IntegerValuePair(5000000, "£5,000,000"),
                            new IntegerValuePair(7500000, "£7,500,000"),
                            new IntegerValuePair(10000000, "£10,000,000"),
                            new IntegerValuePair(15000000, "£15,000,000"),
                            new IntegerValuePair(20000000, "£20,000,000")
                        };
                }
                // Returns the instance stored on the first read.
                return _maxSalePriceRangeOptionsList;
            }
        }

        /// <summary>
        /// Rent options are built lazily and cached, in the same way as the sale lists.
        /// </summary>
        public static IList<IntegerValuePair> MinRentPriceRangeOptionsList
        {
            get
            {
                // The field stays null until this getter first runs.
                if (_minRentPriceRangeOptionsList == null)
                {
                    // After the int.MinValue "No min" entry, values rise from 100 to 40,000. The
                    // steps are 50 up to 500, 100 up to 1,200, then 1,250, 1,300, 1,400 and 1,500,
                    // and after that wider steps. The labels carry the "PCM" suffix as written.
                    _minRentPriceRangeOptionsList = new List<IntegerValuePair>
                        {
                            new IntegerValuePair(int.MinValue, "No min"),
                        	new IntegerValuePair(100, "£100 PCM"),
                            new IntegerValuePair(150, "£150 PCM"),
                            new IntegerValuePair(200, "£200 PCM"),
                            new IntegerValuePair(250, "£250 PCM"),
                            new IntegerValuePair(300, "£300 PCM"),
                            new IntegerValuePair(350, "£350 PCM"),
                            new IntegerValuePair(400, "£400 PCM"),
                            new IntegerValuePair(450, "£450 PCM"),
                            new IntegerValuePair(500, "£500 PCM"),
                            new IntegerValuePair(600, "£600 PCM"),
                            new IntegerValuePair(700, "£700 PCM"),
                            new IntegerValuePair(800, "£800 PCM"),
                            new IntegerValuePair(900, "£900 PCM"),
                            new IntegerValuePair(1000, "£1,000 PCM"),
                            new IntegerValuePair(1100, "£1,100 PCM"),
                            new IntegerValuePair(1200, "£1,200 PCM"),
                            new IntegerValuePair(1250, "£1,250 PCM"),
                            new IntegerValuePair(1300, "£1,300 PCM"),
                            new IntegerValuePair(1400, "£1,400 PCM"),
                            new IntegerValuePair(1500, "£1,500 PCM"),
                            new IntegerValuePair(1750, "£1,750 PCM"),
                            new IntegerValuePair(2000, "£2,000 PCM"),
                            new IntegerValuePair(2250, "£2,250 PCM"),
                            new IntegerValuePair(2500, "£2,500 PCM"),
                            new IntegerValuePair(2750, "£2,750 PCM"),
                            new IntegerValuePair(3000, "£3,000 PCM"),
                            new IntegerValuePair(3500, "£3,500 PCM"),
                            new IntegerValuePair(4000, "£4,000 PCM"),
                            new IntegerValuePair(4500, "£4,500 PCM"),
                            new IntegerValuePair(5000, "£5,000 PCM"),
                            new IntegerValuePair(5500, "£5,500 PCM"),
                            new IntegerValuePair(6000, "£6,000 PCM"),
                            new IntegerValuePair(6500, "£6,500 PCM"),
                            new IntegerValuePair(7000, "£7,000 PCM"),
                            new IntegerValuePair(8000, "£8,000 PCM"),
                            new IntegerValuePair(9000, "£9,000 PCM"),
                            new IntegerValuePair(10000, "£10,000 PCM"),
                            new IntegerValuePair(12500, "£12,500 PCM"),
                            new IntegerValuePair(15000, "£15,000 PCM"),
                            new IntegerValuePair(17500, "£17,500 PCM"),
                            new IntegerValuePair(20000, "£20,000 PCM"),
                            new IntegerValuePair(25000, "£25,000 PCM"),
                            new IntegerValuePair(30000, "£30,000 PCM"),
                            new IntegerValuePair(35000, "£35,000 PCM"),
                            new IntegerValuePair(40000, "£40,000 PCM")
                        };
                }
                // Returns the stored list on every call.
                return _minRentPriceRangeOptionsList;
            }
        }

        /// <summary>
        /// The maximum rent options mirror the minimum rent list and are cached in their own field.
        /// </summary>
        public static IList<IntegerValuePair> MaxRentPriceRangeOptionsList
        {
            get
            {
                // The list is built only when the field is null.
                if (_maxRentPriceRangeOptionsList == null)
                {
                    // Has the same values as the minimum rent list, with "No max" as the first
                    // label. A value found in one rent list is also found in the other.
                    _maxRentPriceRangeOptionsList = new List<IntegerValuePair>
                        {
                            new IntegerValuePair(int.MinValue, "No max"),
                        	new IntegerValuePair(100, "£100 PCM"),
                            new IntegerValuePair(150, "£150 PCM"),
                            new IntegerValuePair(200, "£200 PCM"),
                            new IntegerValuePair(250, "£250 PCM"),
                            new IntegerValuePair(300, "£300 PCM"),
                            new IntegerValuePair(350, "£350 PCM"),
                            new IntegerValuePair(400, "£400 PCM"),
                            new IntegerValuePair(450, "£450 PCM"),
                            new IntegerValuePair(500, "£500 PCM"),
                            new IntegerValuePair(600, "£600 PCM"),
                            new IntegerValuePair(700, "£700 PCM"),
                            new IntegerValuePair(800, "£800 PCM"),
                            new IntegerValuePair(900, "£900 PCM"),
                            new IntegerValuePair(1000, "£1,000 PCM"),
                            new IntegerValuePair(1100, "£1,100 PCM"),
                            new IntegerValuePair(1200, "£1,200 PCM"),
                            new IntegerValuePair(1250, "£1,250 PCM"),
                            new IntegerValuePair(1300, "£1,300 PCM"),
                            new IntegerValuePair(1400, "£1,400 PCM"),
                            new IntegerValuePair(1500, "£1,500 PCM"),
                            new IntegerValuePair(1750, "£1,750 PCM"),
                            new IntegerValuePair(2000, "£2,000 PCM"),
                            new IntegerValuePair(2250, "£2,250 PCM"),
                            new IntegerValuePair(2500, "£2,500 PCM"),
                            new IntegerValuePair(2750, "£2,750 PCM"),
                            new IntegerValuePair(3000, "£3,000 PCM"),
                            new IntegerValuePair(3500, "£3,500 PCM"),
                            new IntegerValuePair(4000, "£4,000 PCM"),
                            new IntegerValuePair(4500, "£4,500 PCM"),
                            new IntegerValuePair(5000, "£5,000 PCM"),
                            new IntegerValuePair(5500, "£5,500 PCM"),
                            new IntegerValuePair(6000, "£6,000 PCM"),
                            new IntegerValuePair(6500, "£6,500 PCM"),
                            new IntegerValuePair(7000, "£7,000 PCM"),
                            new IntegerValuePair(8000, "£8,000 PCM"),
                            new IntegerValuePair(9000, "£9,000 PCM"),
                            new IntegerValuePair(10000, "£10,000 PCM"),
                            new IntegerValuePair(12500, "£12,500 PCM"),
                            new IntegerValuePair(15000, "£15,000 PCM"),
                            new IntegerValuePair(17500, "£17,500 PCM"),
                            new IntegerValuePair(20000, "£20,000 PCM"),
                            new IntegerValuePair(25000, "£25,000 PCM"),
                            new IntegerValuePair(30000, "£30,000 PCM"),
                            new IntegerValuePair(35000, "£35,000 PCM"),
                            new IntegerValuePair(40000, "£40,000 PCM")
                        };
                }
                // Returns the cached instance.
                return _maxRentPriceRangeOptionsList;
            }
        }

        /// <summary>
        /// Works with any of the lists above. A null list makes the LINQ Where call throw
        /// ArgumentNullException.
        /// </summary>
        public static int GetPropertySearchLookupValue(IList<IntegerValuePair> lookupList, int key)
        {
            // A matching entry's Value equals key, so a hit returns key itself. A miss returns 0,
            // the default int. For example, key 5 in the radius list returns 5, and key 4 returns
            // 0. In the bedroom lists 0 is also the "Studio" value, so a miss and a Studio match
            // give the same result there.
            return lookupList.Where(x => x.Value == key).Select(x => x.Value).FirstOrDefault();
        }

        /// <summary>
        /// Returns the whole entry, so callers can read its label as well as its value.
        /// </summary>
        public static IntegerValuePair GetPropertySearchLookupItem(IList<IntegerValuePair> lookupList, int key)
        {
            // Returns the first entry whose Value equals key, or the default for IntegerValuePair
            // when none matches. For example, key int.MinValue in a price list returns the "No
            // min" or "No max" entry.
            return lookupList.Where(x => x.Value == key).FirstOrDefault();
        }
    }
}
