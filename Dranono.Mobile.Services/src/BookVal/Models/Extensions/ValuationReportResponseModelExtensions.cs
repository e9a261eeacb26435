/*
 * Maps a valuation report response onto ValuationReportModel. The public extension method forwards
 * to a private mapper. That mapper first turns each comparable property into a new
 * ComparableProperty, then copies the report's fields across. Null string lists become empty
 * lists, and a null listing cost becomes 0.
 */
using Dranono.Mobile.Services.Valuations.Models.Domain;
using Dranono.Mobile.Services.Valuations.Models.Response;
using System.Collections.Generic;
using System.Linq;

namespace Dranono.Mobile.Services.BookVal.Models.Extensions
{
    public static class ValuationReportResponseModelExtensions
    {
        public static ValuationReportModel MapToValuationReport(this ValuationReportResponseModel data)
        {
            return MapValuationReportResponse(data);
        }

        /// <summary>
        /// data must not be null, and neither may its ComparableProperties, because Select runs on
        /// it before anything else.
        /// </summary>
        private static ValuationReportModel MapValuationReportResponse(ValuationReportResponseModel data)
        {
            // Each comparable is copied into a new ComparableProperty in source order. Its
            // Features reference is assigned as is, not copied.
            var list = data.ComparableProperties.Select(p => new ComparableProperty
            {
                Address = p.Address,
                Bedrooms = p.Bedrooms,
                ComparablePropertyType = p.ComparablePropertyType,
                Date = p.Date,
                Features = p.Features,
                Id = p.Id,
                MarketState = p.MarketState,
                Price = p.Price
            }).ToList();

            // Fallbacks for a null Features, KeyDrivers or Locations, so those three lists on the
            // model are never null.
            var defaultFeatures = new List<string>(); 
            var defaultKeyDrivers = new List<string>(); 
            var defaultLocations = new List<string>(); 
            // Non-null Features, KeyDrivers and Locations are copied into new lists, so changing
            // the model's lists leaves the response's lists untouched. PropertyListingCost uses ??
            // 0: null gives 0, and 1200 stays 1200.
            return new ValuationReportModel
            {
                AchieveHighPrice = data.AchieveHighPrice,
                AchieveLowPrice = data.AchieveLowPrice,
                Address = data.Address,
                Appeal = data.Appeal,
                AppointmentDate = data.AppointmentDate,
                AvExpertId = data.AvExpertId,
                CentralHeating = data.CentralHeating,
                Comments = data.Comments,
                ComparableProperties = list,
                Country = data.Country,
                County = data.County,
                DoubleGlazing = data.DoubleGlazing,
                Expert = data.Expert,
                ExpertEmail = data.ExpertEmail,
                ExpertId = data.ExpertId,
                ExpertImageUrl = data.ExpertImageUrl,
                ExpertPhoneNumber = data.ExpertPhoneNumber,
                Features = data.Features != null ? new List<string>(data.Features) : defaultFeatures,
                Id = data.Id,
                ForLet = data.ForLet,
                Garage = data.Garage,
                Garden = data.Garden,
                HalfMile = data.HalfMile,
                IsInstructAvailable = data.IsInstructAvailable,
                KeyDrivers = data.KeyDrivers != null ? new List<string>(data.KeyDrivers) : defaultKeyDrivers,
                Line1 = data.Line1,
                Line2 = data.Line2,
                ListPrice = data.ListPrice,
                Locations = data.Locations != null ? new List<string>(data.Locations) : defaultLocations,
                NumberOfBuyersInArea = data.NumberOfBuyersInArea,
                OwnerId = data.OwnerId,
                OwnerName = data.OwnerName,
                Parking = data.Parking,
                Postcode = data.Postcode,
                PricesFrom = data.PricesFrom,
                PricesTo = data.PricesTo,
                PropertyId = data.PropertyId,
                PropertyListingCost = data.PropertyListingCost ?? 0,
                PropertyStyle = data.PropertyStyle,
                PropertyType = data.PropertyType,
                SameType = data.SameType,
                ShowComments = data.ShowComments,
                ShowForExpert = data.ShowForExpert,
                Town = data.Town
            };
        }
    }
}
