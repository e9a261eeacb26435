/*
 * Holds a seller's listing as a flat set of settable properties with no methods, so any checks or
 * conversions happen in the code that fills or reads it.
 */
using System;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    /// <summary>
    /// Flat listing details for a seller's property; nullable fields can be unset, while
    /// non-nullable counts and prices default to 0.
    /// </summary>
    public class PropertyListDetails
    {
        /// <summary>
        /// Id is a number while ListingId is a separate string; neither is derived from the other
        /// here.
        /// </summary>
        public int Id { get; set; }

        public string ListingId { get; set; }
        public string Postcode { get; set; }
        /// <summary>
        /// The address parts are stored apart from the single Address string below, and nothing
        /// here keeps the two in step.
        /// </summary>
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        /// <summary>
        /// Held as plain nullable ints, not an enum, so any integer is accepted.
        /// </summary>
        public int? PropertyType { get; set; }
        public int? PropertyStyle { get; set; }
        public int Bedrooms { get; set; }
        public int Bathrooms { get; set; }
        public int Receptions { get; set; }
        public int? CarSpaces { get; set; }
        public int? Toilets { get; set; }
        public int? Ensuites { get; set; }
        /// <summary>
        /// Amenities are free strings, not flags, so the type does not limit their values.
        /// </summary>
        public string Parking { get; set; }
        public string Garage { get; set; }
        public string DoubleGlazing { get; set; }
        public string Garden { get; set; }
        public string CentralHeating { get; set; }
        public string Tenure { get; set; }
        public bool? Occupied { get; set; }
        public int? Lease { get; set; }
        /// <summary>
        /// MarketPrice is a double while the areas below are decimal, so combining them needs an
        /// explicit conversion.
        /// </summary>
        public double MarketPrice { get; set; }
        public double? Valuation { get; set; }
        public int AgentId { get; set; }
        public bool ToLet { get; set; }
        public bool IsDiy { get; set; }
        public string Address { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public bool IsPbEmployee { get; set; }
        public int ReviewAdvertStep { get; set; }
        public int ActiveOffersCount { get; set; }
        public string LastActionCompleted { get; set; }
        public string CbCreditReferenceId { get; set; }
        public string CbStatus { get; set; }
        public DateTime? CbStatusDate { get; set; }
        public string PriceQualifier { get; set; }
        public double OrderAmount { get; set; }
        /// <summary>
        /// Typed as object, so its shape is left to whatever produces it.
        /// </summary>
        public object InstructionSource { get; set; }
        public decimal? BuildingAreaSquareMetres { get; set; }
        public decimal? LandAreaValue { get; set; }
        /// <summary>
        /// LandAreaValue needs this unit to be read, yet either can be null on its own.
        /// </summary>
        public LandAreaUnitEnum? LandAreaUnit { get; set; }
        public string RuralCategory { get; set; }
        /// <summary>
        /// Each coordinate is nullable by itself, so one may be set while the other is missing.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool HasAccompaniedViewings { get; set; }
        public bool IsLive { get; set; }
        public string PropertyTimeZone { get; set; }
        public bool? NewHome { get; set; }
        public bool NewConstruction { get; set; }
        public bool WaterFrontProperty { get; set; }
        /// <summary>
        /// Year built is stored as text, so it is not checked as a number.
        /// </summary>
        public string Yearbuilt { get; set; }
        public bool? HomeOwnerAssociation { get; set; }
        public string VirtualTourURL { get; set; }
    }
}
