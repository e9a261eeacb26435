/*
 * Builds the in-memory sample valuation report that demo mode serves in place of a server call.
 * The static constructor calls Init, which calls SetValuationReportItems. That method reads demo
 * property 5's address from PropertyDemoData.DashboardProperties and the expert's name and phone
 * from DemoModeData, then replaces ValuationReportList with a one-item list. Appointment and
 * comparable sale dates are taken from the clock when the list is built, so a later Init call
 * moves them forward.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Property.Services.Demo.DemoData;
using Dranono.Mobile.Services.Valuations.Models.Response;
using Dranono.Mobile.Services.Valuations.Enums;
using Dranono.Mobile.Services.Common.Utils.Constants;

namespace Dranono.Mobile.Services.BookVal.Services.Demo.DemoData
{
    /// <summary>
    /// Sample valuation report shown in demo mode. Only report id 1 exists, built from demo
    /// property 5.
    /// </summary>
    public static class ValuationDemoData
    {
        /// <summary>
        /// Because these ids are const, reading either one is compiled in as a value and does not
        /// run the static constructor; only touching ValuationReportList or calling Init does.
        /// </summary>
        public const int RestOfUkValuationReportId = 1;
        public const int LondonValuationReportId = 2;

        /// <summary>
        /// The static constructor builds the data on first use; Init can be called again to rebuild
        /// it with current dates.
        /// </summary>
        static ValuationDemoData()
        {
            // Runs once, before the first access to ValuationReportList or Init, so the list is
            // never null when read.
            Init();
        }

        public static void Init()
        {
            // Rebuilds the whole list each time rather than updating the existing report in place.
            SetValuationReportItems();
        }

        /// <summary>
        /// Assigned only inside this class; callers such as the demo service search it by Id with
        /// FirstOrDefault.
        /// </summary>
        public static IList<ValuationReportResponseModel> ValuationReportList { get; private set; }

        /// <summary>
        /// Dates are relative to the current time, so the sample report always shows an appointment
        /// two days ago at 09:30.
        /// </summary>
        private static void SetValuationReportItems(int propertyId = 5)
        {
            // Only the date part of this value is kept below. For example, if the list is built at
            // 14:00 on a Wednesday, the report shows Monday 09:30, formatted with the current
            // culture's general "G" pattern, so the text varies by device locale.
            var appointmentTime = DateTime.Now.AddDays(-2);
            // If property 5 is missing from the dashboard demo data, Find returns null and the
            // address lines below throw.
            var property = PropertyDemoData.DashboardProperties.Find(x => x.Id == propertyId);

            var appeal = "Professional couples and Families";
            // New list instances are made on each rebuild, so a report from an earlier Init does
            // not share lists with the current one.
            var locations = new List<string> { "Inner city", "Local Amenities", "Transport Links" };
            var features = new List<string> { "New kitchen", "New bathroom", "Off road parking", "Spacious", "Excellent views", "Large garden", "En-suite", "Garage", "Conservatory" };

            // Assigning a new list swaps the reference in one step; a caller still holding the
            // previous list keeps seeing the old report and its older dates.
            ValuationReportList = new List<ValuationReportResponseModel>
            {
                 new ValuationReportResponseModel
                {
                    // Using the constant keeps this entry findable by GetValuationReport(1) in the
                    // demo service.
                    Id = RestOfUkValuationReportId,
                    AppointmentDate = new DateTime(appointmentTime.Year,appointmentTime.Month,appointmentTime.Day,9,30,0).ToString("G"),
                    PricesFrom = "245,000",
                    PricesTo = "255,000",
                    ListPrice = "250,000",
                    AchieveLowPrice = "245,000",
                    AchieveHighPrice = "255,000",
                    PropertyListingCost = 832.50m,
                    NumberOfBuyersInArea = 5,
                    HalfMile = "2",
                    SameType = "10",
                    IsInstructAvailable = true,
                    Comments = "Great local amenities.",
                    ShowComments = true,
                    ExpertId = 1,
                    Expert = DemoModeData.UserList.Expert.Name,
                    ExpertPhoneNumber = DemoModeData.HeadOfficePhoneNumber,
                    ExpertImageUrl = "https://assets.example/web-images/mobile_app/lpe_portrait.png",
                    ExpertEmail = "demo.expert@example.com",
                    PropertyId = propertyId,
                    Address = property.Address,
                    Line1 = property.AddressLine1,
                    Line2 = property.AddressLine2,
                    Town = property.AddressTown,
                    County = property.AddressCounty,
                    Postcode = property.AddressPostcode,
                    Locations = locations,
                    Features = features,
                    Appeal = appeal,
                    ComparableProperties = new List<ValuationReportResponseModel.ComparableProperty>
                    {
                        new ValuationReportResponseModel.ComparableProperty
                        {
                            // The comparable prices 255,000 and 250,000 sit within the report's
                            // 245,000 to 255,000 range.
                            Id = 2,
                            Address = DemoModeData.PropertyList.SeventySixWixfordGrove.Address,
                            Features =  "Parking, Thoughtfully Extended, Large Private Gardens",
                            Price = 255000,
                            Bedrooms = 3,
                            Date = DateTime.Now.AddDays(-15),
                            ComparablePropertyType = ComparablePropertyType.SemiDetached,
                            MarketState = PropertyMarketState.Sold
                        },
                        new ValuationReportResponseModel.ComparableProperty
                        {
                            Id = 1,
                            Address = DemoModeData.PropertyList.SixtyFourBarfordRoad.Address,
                            Features =  "Double Garage and Driveway, Lounge, Ample Kitchen/Diner",
                            Price = 250000,
                            Bedrooms = 3,
                            Date = DateTime.Now.AddDays(-10),
                            ComparablePropertyType = ComparablePropertyType.SemiDetached,
                            MarketState = PropertyMarketState.OnMarket
                        }
                     }
                }
            };
        }
    }
}
