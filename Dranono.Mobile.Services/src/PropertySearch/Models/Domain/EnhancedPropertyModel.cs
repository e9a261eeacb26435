/*
 * Holds one property listing as returned by search, with raw address, price, room, feature and
 * status fields plus read-only properties that derive display text and figures from them.
 * Formatted price and address text comes from formatters fetched from the IoC container on every
 * read, so those must be registered before any of these properties is read. Day counts and
 * building age are measured from the device clock at the moment of reading, so they change over
 * time without the stored fields changing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Models.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.PropertySearch.Models.Domain
{
    public class EnhancedPropertyModel : IBasePropertyModel, IHasAdvertListingType
    {
        public string ListingId { get; set; }

        public string ListingType { get; set; }

        public Coordinate Location { get; set; }

        /// <summary>
        /// Deserialized from the JSON key ListPrice rather than the property name; the formatted
        /// price, price per area and price-based text all read this value.
        /// </summary>
        [JsonProperty("ListPrice")]
        public decimal MarketPrice { get; set; }

        public string Description { get; set; }

        public string StreetNumber { get; set; }

        public string StreetName { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string State { get; set; }

        public string Postcode { get; set; }

        public decimal? BathroomsTotal { get; set; }

        /// <summary>
        /// The four typed bathroom counts feed BathroomFeatures; null or non-positive counts are
        /// left out of its text.
        /// </summary>
        public decimal? HalfBathroomsTotal { get; set; }
        public decimal? FullBathroomsTotal { get; set; }

        public decimal? ThreeQuarterBathroomsTotal { get; set; }
        public decimal? QuarterBathroomsTotal { get; set; }

        public decimal? BedroomsTotal { get; set; }

        public decimal? GarageSpaces { get; set; }

        /// <summary>
        /// Preferred over LotArea when AreaSqft picks the area used for PricePerArea.
        /// </summary>
        public decimal? LivingArea { get; set; }

        public decimal? LotArea { get; set; }

        /// <summary>
        /// Kept as text; BuildingAge returns null unless this parses as a whole number.
        /// </summary>
        public string YearBuilt { get; set; }

        public List<ImageDetails> Images { get; set; }

        public ListingStatus? ListingStatus { get; set; }

        /// <summary>
        /// Source of both DaysOnMarket and PostedDaysAgo; when null, both are null.
        /// </summary>
        public DateTime? DatePosted { get; set; }

        public DateTime? LastCached { get; set; }

        public bool IsDranono { get; set; }

        public string TimeZoneId { get; set; }

        public string VirtualTour { get; set; }

        public bool IsPbEmployee { get; set; }

        public bool HasGym { get; set; }

        public bool IsNewConstruction { get; set; }

        public List<string> KeyFeatures { get; set; }

        public List<string> Heating { get; set; }

        public List<string> Cooling { get; set; }

        public List<string> Amenities { get; set; }

        public List<string> PetsAllowed { get; set; }

        public List<string> ExteriorFeatures { get; set; }

        public List<string> FireplaceFeatures { get; set; }

        public List<string> AccessibilityFeatures { get; set; }

        public List<string> PoolFeatures { get; set; }

        public List<string> LotFeatures { get; set; }

        public List<string> ParkingFeatures { get; set; }

        public List<string> InteriorFeatures { get; set; }

        public List<string> BuildingFeatures { get; set; }

        public string AssociationName { get; set; }
        public decimal? AssociationFee { get; set; }
        public string AssociationFeeFrequency { get; set; }

        /// <summary>
        /// Uses the local clock and drops partial days, while PostedDaysAgo measures the same span
        /// in UTC. Null when the posted date is not known.
        /// </summary>
        public int? DaysOnMarket => !DatePosted.HasValue ? (int?) null : (int) (DateTime.Now - DatePosted.Value).TotalDays;

        /// <summary>
        /// Resolves the price formatter from the container each time it is read and formats
        /// MarketPrice alone.
        /// </summary>
        public string FormattedListPrice => IoC.Container
            .Get<IPriceFormatter>().From(MarketPrice);

        public string FormattedStreetName
        {
            get
            {
                // Only the street number and name are passed; the other two slots are passed as
                // null.
                return IoC.Container
                    .Get<IAddressFormatter>().From(StreetNumber, StreetName, null, null);
            }
        }

        public string FormattedAreaName
        {
            get
            {
                // Gives the locality text from city, county, state and postcode, separate from the
                // street text above.
                return IoC.Container
                    .Get<IAddressFormatter>().From(City, County, State, Postcode);
            }
        }

        /// <summary>
        /// If AreaSqft is a valid number(Not null, not zero) total value is divided by AreaSqft. 
        /// If it is null, null is returned, otherwise 0.
        /// </summary>
        public decimal? PricePerArea
        {
            get
            {
                if (!AreaSqft.HasValue)
                    return null;

                // Worked example: MarketPrice 300000 with LivingArea 1500 gives 200; with
                // LivingArea and LotArea both null, AreaSqft is 0 and the result is 0 rather than
                // a division by zero.
                return (AreaSqft > 0)
                    ? MarketPrice / AreaSqft
                    : 0;
            }
        }

        /// <summary>
        /// Gets the living area. If value is null, LotArea is used, or 0 when that is null too.
        /// </summary>
        /// <value>
        /// The living area.
        /// </value>
        public decimal? AreaSqft => LivingArea ?? LotArea.GetValueOrDefault();
       

        /// <summary>
        ///  Returns the number of days since the listing was posted.
        /// </summary>
        public int? PostedDaysAgo => !DatePosted.HasValue ? (int?) null:
            DateTime.UtcNow.Subtract(DatePosted.GetValueOrDefault().ToUniversalTime())
                    .Days;

        /// <summary>
        /// Passes street number, street name, city, county and postcode to the formatter; State is
        /// not included here, unlike FormattedAreaName.
        /// </summary>
        public string FormattedAddress =>
            IoC.Container
                .Get<IAddressFormatter>()
                .From(StreetNumber, StreetName, City, County, Postcode);

        /// <summary>
        /// Fixed at false for every instance of this model.
        /// </summary>
        public bool IsMlsListing => false;

        public string BathroomFeatures
        {
            get
            {
                // Parts are added in a fixed order of full, three-quarter, half and quarter,
                // whatever their counts.
                var bathrooms = new List<string>();

                if (FullBathroomsTotal != null && FullBathroomsTotal > 0)
                    bathrooms.Add(string.Format("{0} Full", FullBathroomsTotal.Value));
                if (ThreeQuarterBathroomsTotal != null && ThreeQuarterBathroomsTotal > 0)
                    bathrooms.Add(string.Format("{0} Three-Quarter", ThreeQuarterBathroomsTotal.Value));
                if (HalfBathroomsTotal != null && HalfBathroomsTotal > 0)
                    bathrooms.Add(string.Format("{0} Half", HalfBathroomsTotal.Value));
                if (QuarterBathroomsTotal != null && QuarterBathroomsTotal > 0)
                    bathrooms.Add(string.Format("{0} Quarter", QuarterBathroomsTotal.Value));
                
                // For example, Full 2 and Half 1 with the others null give "2 Full, 1 Half"; when
                // no count is positive the result is an empty string.
                return string.Join(", ", bathrooms);
            }
        }

        /// <summary>
        /// Alias of FormattedAddress, so it is rebuilt through the formatter on every read.
        /// </summary>
        public string Address => FormattedAddress;

        /// <summary>
        /// Subtracts the parsed year from the current local year; a null, empty or non-numeric
        /// YearBuilt yields null, and a year ahead of the clock yields a negative age.
        /// </summary>
        public int? BuildingAge => int.TryParse(YearBuilt, out _)
            ? DateTime.Now.Year - int.Parse(YearBuilt)
            : (int?)null;

        public string UnitNumber { get; set; }

        public string Borough { get; set; }

        public string BuildingName { get; set; }
        public string SemanticUrlComponent { get; set; }

        public List<OpenHomeSlot> OpenHomeSlots { get; set; }
        public DateTime? DateFirstImportedUtc { get; set; }
        public double Distance { get; set; }

        public string MlsOfficeId { get; set; }
        public string Office { get; set; }
        public string VirtualTourUrl { get; set; }
        public string FloorplanUrl { get; set; }
        public PriceData PriceData { get; set; }
        public Dranono.Mobile.Services.Property.Models.Response.SearchContractTenancyData TenancyData { get; set; }
        public SalesChannel SalesChannel { get; set; }
        public string LocaleFormattedStatus { get; set; }
        public AdvertListingType AdvertListingType { get; set; }

        public bool HasOpenHomes
        {
            get
            {
                // Null and empty slot lists both count as having no open homes.
                return OpenHomeSlots != null && OpenHomeSlots.Any();
            }
        }

        /// <summary>
        /// Lettings always show pcm regardless of PriceData; otherwise the qualifier from PriceData
        /// is used, with an empty string when PriceData or its qualifier is null.
        /// </summary>
        public string ExtendedPriceQualifier =>
            SalesChannel == SalesChannel.ToLet ? "pcm" : PriceData?.PriceQualifier ?? string.Empty;
    }
}
