/*
 * Converts a search property detail response into the SearchPropertyDetail domain object.
 * MapToSearchDetail trims the address on the incoming object, has CreateSearchPropertyDetail copy
 * the flat fields and build nested objects through the small Get helpers, then adjusts the
 * floorplan URL and the location on the result. Nested response parts that are null become null on
 * the result, not empty objects. The tenure helpers are public extensions too, so the bullet-list
 * tenure text can be built on its own.
 */
using System;
using System.Text;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using PriceRange = Dranono.Mobile.Services.PropertySearch.Models.Domain.PriceRange;
using PropertyPrice = Dranono.Mobile.Services.PropertySearch.Models.Domain.PropertyPrice;

namespace Dranono.Mobile.Services.Property.Extensions
{
    public static class SearchPropertyDetailResponseModelExtensions
    {
        /// <summary>
        /// Mutates its argument: the trimmed address is written back onto data, so the caller's
        /// response object changes as well, and the copy step then takes the trimmed value.
        /// </summary>
        public static SearchPropertyDetail MapToSearchDetail(this SearchPropertyDetailResponseModel data)
        {
            if (data.Address != null)
            {
                data.Address = data.Address.Trim();//Dealing with legacy data where address has leading spaces
            }

            var vm = CreateSearchPropertyDetail(data);

            if (!string.IsNullOrEmpty(data.FloorplanUrl))
            {
                var floorplanUrl = data.FloorplanUrl;
                // Only one leading slash is removed, so "/plans/a.png" becomes "plans/a.png" while
                // "//a.png" becomes "/a.png"; when the URL is null or empty, FloorplanUrl is never
                // assigned, because the copy step does not set it either.
                if (floorplanUrl.StartsWith("/", StringComparison.Ordinal))
                {
                    floorplanUrl = floorplanUrl.Substring(1);
                }
                vm.FloorplanUrl = floorplanUrl;
            }

            // Location is set only when both coordinates are present, so a half-filled pair leaves
            // it unassigned; GetValueOrDefault cannot fall back to its default here because both
            // HasValue checks passed, and the decimals are converted to double for Coordinate.
            if (data.Longitude.HasValue && data.Latitude.HasValue)
                vm.Location = new Coordinate { Lat = decimal.ToDouble(data.Latitude.GetValueOrDefault()), Lng = decimal.ToDouble(data.Longitude.GetValueOrDefault()) };

            return vm;
        }

        /// <summary>
        /// Copies the response fields one to one and builds nested objects through the Get helpers;
        /// the price range is built first because GetPropertyPrice takes it as an argument instead
        /// of reading it itself.
        /// </summary>
        private static SearchPropertyDetail CreateSearchPropertyDetail(SearchPropertyDetailResponseModel data)
        {
            var priceRange = GetPriceRange(data);

            return new SearchPropertyDetail()
            {
                Address = data.Address,
                ClosingDate = data.ClosingDate,
                Description = data.Description,
                Extras = data.Extras,
                HasUserNotedInterest = data.HasUserNotedInterest,
                Id = data.Id,
                ListingId = data.ListingId,
                Images = data.Images,
                IsLive = data.IsLive,
                IsOwnedByPbEmployee = data.IsOwnedByPbEmployee,
                IsTracked = data.IsTracked,
                IsWithdrawn = data.IsWithdrawn,
                LoggedInUserId = data.LoggedInUserId,
                MarketPrice = data.MarketPrice,
                Postcode = data.Postcode,
                PriceQualifier = data.PriceQualifier,
                PrimaryImageThumbnail = data.PrimaryImageThumbnail,
                PrimaryImageUrl = data.PrimaryImageUrl,
                QueryTime = data.QueryTime,
                RegionType = data.RegionType,
                TimeZone = data.TimeZone,
                RentFrequency = data.RentFrequency,
                Sold = data.Sold,
                StarPoints = data.StarPoints,
                StreetViewData = data.StreetViewData,
                Tenancy = data.Tenancy,
                Title = data.Title,
                ToLet = data.ToLet,
                UnderOffer = data.UnderOffer,
                UserId = data.UserId,
                Viewed = data.Viewed,
                Features = GetPropertyFeatures(data),
                PropertyExpertData = GetPropertyExpertData(data),
                HasOpenDays = data.HasOpenDays,
                NextOpenDays = data.NextOpenDays,
                PropertyPrice = GetPropertyPrice(data, priceRange),
                VideoTourUrl = data.VideoTourUrl,
                HasTenureDetails = data.HasTenureDetails(),
                TenureDetails = data.GetTenureDetails()
            };
        }

        /// <summary>
        /// The null-conditional access returns null when either PropertyPrice or its PriceRange is
        /// missing, so a price without a range still yields a PropertyPrice later, just with a null
        /// PriceRange.
        /// </summary>
        private static PriceRange GetPriceRange(SearchPropertyDetailResponseModel data)
        {
            if (data.PropertyPrice?.PriceRange == null)
                return null;
            return new PriceRange
            {
                MinMarketPrice = data.PropertyPrice.PriceRange.MinMarketPrice,
                MaxMarketPrice = data.PropertyPrice.PriceRange.MaxMarketPrice
            };
        }

        /// <summary>
        /// Null only when PropertyPrice itself is missing; otherwise the result wraps the market
        /// price and text with whatever range GetPriceRange produced, which may be null.
        /// </summary>
        private static PropertyPrice GetPropertyPrice(SearchPropertyDetailResponseModel data, PriceRange priceRange)
        {
            if (data.PropertyPrice == null)
                return null;
            return new PropertyPrice
            {
                MarketPrice = data.PropertyPrice.MarketPrice,
                PriceRange = priceRange,
                PriceText = data.PropertyPrice.PriceText
            };
        }

        /// <summary>
        /// Copies the room counts and areas into a new domain object, or returns null when the
        /// response has no features.
        /// </summary>
        private static PropertyFeatures GetPropertyFeatures(SearchPropertyDetailResponseModel data)
        {
            if (data.Features == null)
                return null;

            return new PropertyFeatures
            {
                Bathrooms = data.Features.Bathrooms,
                Bedrooms = data.Features.Bedrooms,
                CarSpaces = data.Features.CarSpaces,
                LandArea = data.Features.LandArea,
                LandAreaUnit = data.Features.LandAreaUnit,
                PropertyArea = data.Features.PropertyArea,
                Receptions = data.Features.Receptions
            };
        }

        /// <summary>
        /// Builds the Viewings domain PropertyExpert field by field from the response's expert
        /// data, returning null when there is none.
        /// </summary>
        private static Viewings.Models.Domain.PropertyExpert GetPropertyExpertData(SearchPropertyDetailResponseModel data)
        {
            if (data.PropertyExpertData == null)
                return null;

            return new Viewings.Models.Domain.PropertyExpert
            {
                Email = data.PropertyExpertData.Email,
                Forename = data.PropertyExpertData.Forename,
                PhoneNumber = data.PropertyExpertData.PhoneNumber,
                PictureUrl = data.PropertyExpertData.PictureUrl,
                Region = data.PropertyExpertData.Region,
                Surname = data.PropertyExpertData.Surname
            };
        }

        /// <summary>
        /// True whenever TenureDetails is non-null, even when Tenure matches none of the kinds
        /// GetTenureDetails handles and its text comes out empty.
        /// </summary>
        public static bool HasTenureDetails(this SearchPropertyDetailResponseModel data)
        {
            return !(data.TenureDetails == null);
        }

        /// <summary>
        /// Builds one bullet per line, each ended by AppendLine's newline. Tenure is compared
        /// case-insensitively and read without a null check, so it must be set whenever
        /// TenureDetails is. A tenure other than the four handled yields an empty string. Amounts
        /// use "#.##": 1250.5 prints "1250.5", 1200 prints "1200", and zero prints nothing after
        /// the £ sign.
        /// </summary>
        public static string GetTenureDetails(this SearchPropertyDetailResponseModel data)
        {
            if (data.TenureDetails == null)
                return "";

            var detailsBuilder = new StringBuilder();

            // Shared ownership prints a fixed "Shared Ownership" label plus share and payment
            // lines; for Northern Ireland the tax band becomes annual council rates and the
            // monthly payment is labelled "Occupancy charge".
            if (data.Tenure.Equals("SharedOwnership", StringComparison.InvariantCultureIgnoreCase))
            {
                detailsBuilder.AppendLine("- Tenure: Shared Ownership");
                if (data.RegionType != RegionType.NorthernIreland)
                    detailsBuilder.AppendLine($"- Council Tax Band: {data.TenureDetails.TaxBand}");
                else
                    detailsBuilder.AppendLine($"- Council rates per year: £{data.TenureDetails.CouncilTaxRateAnnualAmount:#.##}");

                detailsBuilder.AppendLine($"- Percentage share owned: {data.TenureDetails.SharedOwnershipPercentage}%");
                detailsBuilder.AppendLine(
                    data.RegionType != RegionType.NorthernIreland
                        ? $"- Additional Monthly Rent: £{data.TenureDetails.SharedOwnershipMonthlyPayment:#.##}"
                        : $"- Occupancy charge: £{data.TenureDetails.SharedOwnershipMonthlyPayment:#.##}");

                detailsBuilder.AppendLine("- Annual ground rent: " + data.TenureDetails.GroundRentAnnualAmount.GetGroundRent());
                detailsBuilder.AppendLine("- Ground rent review period: " + data.TenureDetails.GroundRentReviewPeriodYears.GetReviewPeriod());
                detailsBuilder.AppendLine("- Annual service charge: " + data.TenureDetails.ServiceChargeAnnualAmount.GetServiceChargeText());
                detailsBuilder.AppendLine("- Service charge review period: " + data.TenureDetails.ServiceChargeReviewPeriodYears.GetReviewPeriod());
                detailsBuilder.AppendLine($"- Years left on lease: {data.TenureDetails.YearsLeftOnLease} years");
            }
            else if (data.Tenure.Equals("Leasehold", StringComparison.InvariantCultureIgnoreCase))
            {
                // Prints Tenure exactly as received, so "leasehold" in the data appears in
                // lowercase even though it matched case-insensitively.
                detailsBuilder.AppendLine("- Tenure: " + data.Tenure);
                if (data.RegionType != RegionType.NorthernIreland)
                    detailsBuilder.AppendLine($"- Council Tax Band: {data.TenureDetails.TaxBand}");
                else
                    detailsBuilder.AppendLine($"- Council rates per year: £{data.TenureDetails.CouncilTaxRateAnnualAmount:#.##}");

                detailsBuilder.AppendLine("- Annual ground rent: " + data.TenureDetails.GroundRentAnnualAmount.GetGroundRent());
                detailsBuilder.AppendLine("- Ground rent review period: " + data.TenureDetails.GroundRentReviewPeriodYears.GetReviewPeriod());
                detailsBuilder.AppendLine("- Annual service charge: " + data.TenureDetails.ServiceChargeAnnualAmount.GetServiceChargeText());
                detailsBuilder.AppendLine("- Service charge review period: " + data.TenureDetails.ServiceChargeReviewPeriodYears.GetReviewPeriod());
                detailsBuilder.AppendLine($"- Years left on lease: {data.TenureDetails.YearsLeftOnLease} years");
            }
            else if (data.Tenure.Equals("Commonhold", StringComparison.InvariantCultureIgnoreCase) || data.Tenure.Equals("Freehold", StringComparison.InvariantCultureIgnoreCase))
            {
                // Commonhold and freehold get only the tenure line and the tax band or
                // council-rate line; no lease, ground rent or service charge lines are added.
                detailsBuilder.AppendLine("- Tenure: " + data.Tenure);
                if (data.RegionType != RegionType.NorthernIreland)
                    detailsBuilder.AppendLine($"- Council Tax Band: {data.TenureDetails.TaxBand}");
                else
                    detailsBuilder.AppendLine($"- Council rates per year: £{data.TenureDetails.CouncilTaxRateAnnualAmount:#.##}");
            }

            return detailsBuilder.ToString();
        }

        /// <summary>
        /// A null amount gives "No ground rent", while zero gives just "£", because "#.##" prints
        /// nothing for a zero value.
        /// </summary>
        private static string GetGroundRent(this decimal? amount)
        {
            return amount.HasValue ? $"£{amount.Value:#.##}" : "No ground rent";
        }

        private static string GetReviewPeriod(this int? period)
        {
            // Null and zero both give "No review period", 1 gives "Annually", and any other value
            // reads "Every n years", so 5 gives "Every 5 years".
            return !period.HasValue || period.Value == 0 ? "No review period" : period == 1 ? "Annually" : $"Every {period} years";
        }

        /// <summary>
        /// Works like GetGroundRent: null gives "No service charge", 350.75 gives "£350.75", and
        /// zero gives a bare "£".
        /// </summary>
        private static string GetServiceChargeText(this decimal? amount)
        {
            return amount.HasValue ? $"£{amount.Value:#.##}" : "No service charge";
        }
    }
}
