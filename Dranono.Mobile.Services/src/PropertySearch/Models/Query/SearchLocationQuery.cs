/*
 * Gathers the criteria of a property search by area: a free-text query, a boundary polygon or
 * viewport, a radius around a centre point, and filters on price, size, age, listing type and
 * status, amenities and open home dates. Nearly every member is nullable or starts as null, so a
 * new instance sets no filter. RadiusCentreCoordinate is the exception and starts as a new
 * Coordinate. SearchQuery extends it with sorting and paging, and the type holds no logic of its
 * own.
 */
using System;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.PropertySearch.Models.Query
{
    public class SearchLocationQuery
    {
        public string Query { get; set; }
        public Coordinate[] Boundary { get; set; }
        public int? NumberOfBeds { get; set; }
        public int? NumberOfBaths { get; set; }
        public decimal? MinPrice { get; set; }
        public decimal? MaxPrice { get; set; }
        public int? MinYearBuilt { get; set; }
        public decimal? MinimumLot { get; set; }
        public decimal? MaxMonthlyFee { get; set; }
        public decimal? MinSquareFootage { get; set; }
        public string[] ListingTypes { get; set; } = null;
        public string[] ListingStatus { get; set; } = null;
        public NorthWestSouthEast Viewport { get; set; } = null;
        public bool? HasPool { get; set; }
        public bool? HasGym { get; set; }
        public bool? HasParking { get; set; }
        public bool? IsNewConstruction { get; set; }
        public bool? HasDoorman { get; set; }
        public bool? HasLaundry { get; set; }
        public bool? HasStorage { get; set; }
        public bool? HasGarage { get; set; }
        public bool? HasSharedOwnership { get; set; }
        public bool? HasGarden { get; set; }
        public bool? HasCentralHeating { get; set; }
        public DateTime? OpenHomeRangeStart { get; set; }
        public DateTime? OpenHomeRangeEnd { get; set; }
        public bool? IsDranono { get; set; }
        public string[] ListingSubTypes { get; set; } = null;
        public long? MaxYearBuilt { get; set; }
        public long? MinLotSize { get; set; }
        public long? MaxLotSize { get; set; }
        public bool? IsDranonoListingOnly { get; set; }
        public bool? HasElevator { get; set; }
        public bool? IsSold { get; set; }
        public bool? IsLetAgreed { get; set; }
        public string SalesChannel { get; set; } = null;
        public string Keywords { get; set; } = null;
        public bool? IncludeSoldOrLet { get; set; }
        /// <summary>
        /// Starts as null even though the centre already has an instance, so a radius is only given
        /// once RadiusSize is set.
        /// </summary>
        public long? RadiusSize { get; set; } = null;
        public Coordinate RadiusCentreCoordinate { get; set; } = new Coordinate();
    }
}
