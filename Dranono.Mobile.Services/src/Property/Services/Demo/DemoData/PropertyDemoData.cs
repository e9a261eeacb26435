/*
 * Holds fixed demo-mode property data in static members, built once by the static constructor and
 * rebuildable through Init. Init calls five setters, and each replaces one list or object without
 * reading the others, so their order does not matter. The records are joined by id: 8 is the entry
 * with a price and publish date, also used in ActivePropertyDetails and in PropertyDetailDemoData,
 * and 5 is the entry with neither, also used in PreactivePropertyDetails and PropertyDetails.
 * Dates are computed from the clock when Init runs, so they move with the current day.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Utils.Constants;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Property.Services.Demo.DemoData
{
    public static class PropertyDemoData
    {
        /// <summary>
        /// Runs Init once, before the first access to any static member, so readers find the
        /// properties populated.
        /// </summary>
        static PropertyDemoData()
        {
            Init();
        }

        /// <summary>
        /// Public so callers can rebuild every list from scratch; this discards any replacements
        /// made through the public setters and recomputes all dates based on Now.
        /// </summary>
        public static void Init()
        {
            SetDashboardProperties();
            SetCanEditPriceModels();
            SetPreactivePropertyDetails();
            SetActivePropertyDetails();
            SetPropertyDetails();
        }

        /// <summary>
        /// Public setters let other code replace these collections; the next Init call overwrites
        /// all five again.
        /// </summary>
        public static List<DashboardPropertyResponseModel> DashboardProperties { get; set; }
        public static PropertyResponseModel PropertyDetails { get; set; }
        public static List<CanEditPriceModel> CanEditPriceModels { get; set; }
        public static List<PropertyPreactiveResponseModel> PreactivePropertyDetails { get; set; }
        public static List<ActivePropertyResponseModel> ActivePropertyDetails { get; set; }

        /// <summary>
        /// Read on every access, so it returns the current local date and time rather than a value
        /// fixed at Init.
        /// </summary>
        public static DateTime TodaysDate => DateTime.Now;

        /// <summary>
        /// Builds a new sold-property model on each call, copying id, address and image from the
        /// matching dashboard entry and filling the rest with fixed demo values. propertyId must be
        /// one of the ids in DashboardProperties (8 or 5 after Init), because the reads below need
        /// the entry that Find returns.
        /// </summary>
        public static SoldPropertyResponseModel GetSoldProperty(int propertyId)
        {
            var property = DashboardProperties.Find(p => p.Id == propertyId);
            // OfferAcceptedDate is one day before the moment of the call, not of Init, so repeated
            // calls give slightly different values.
            return new SoldPropertyResponseModel()
                   {
                       Id = property.Id,
                       Address = property.Address,
                       ImageUrl = property.PrimaryImageUrl,
                       BuyerName = "Sam Carter",
                       HasOtherProperties = true,
                       OfferId = 1,
                       IsForceSold = false,
                       IsUnderOffer = false,
                       LastActionCompleted =  WorkflowStepType.UnderOffer,
                       OfferAcceptedDate = DateTime.Now.AddDays(-1),
                       OfferAmount = 150000,
                       ShowNopsDocument = false
                   };
        }
        
        /// <summary>
        /// Builds two entries in a local list and publishes the list with one assignment at the
        /// end.
        /// </summary>
        private static void SetDashboardProperties()
        {
            var dashboardProperties = new List<DashboardPropertyResponseModel>();

            // Entry 8 has a price of 250000 with matching formatted text, an image, and a publish
            // time of 10:30 seven days before today's date; Init run at any hour on a given day
            // sets 10:30 a week earlier. Its last action is one day before Init.
            dashboardProperties.Add(
                new DashboardPropertyResponseModel
                {
                    Id = 8,
                    Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                    AddressLine1 = "98",
                    AddressLine2 = "Silvermere Road",
                    AddressTown = "Birmingham",
                    AddressPostcode = "B26 3XA",
                    PrimaryImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                    AddressCounty = null,
                    LastActionCompleted = WorkflowStepType.AcceptableOffer,
                    MarketPrice = 250000,
                    PublishDate = DateTime.Today.AddDays(-7).AddHours(10.5),
                    ContractsExchangedDate = null,
                    LastActionDate = DateTime.Now.AddDays(-1),
                    ToLet = false,
                    PriceQualifier = PriceQualifier.Default,
                    RentFrequency = null,
                    RegionType = "England",
                    MarketPriceFormatted = "£250,000",
                    PropertyTimeZone = IanaTimeZone.EuropeLondon,
                    MinAdvertPrice = 0,
                    MaxAdvertPrice = 0
                });

            // Entry 5 has no image, no price, no formatted price and no publish date, and its
            // LastActionDate is fixed rather than relative to now.
            dashboardProperties.Add(
                new DashboardPropertyResponseModel
                {
                    Id = 5,
                    Address = DemoModeData.PropertyList.SixtyFiveBarfordRoad.Address,
                    AddressLine1 = "65",
                    AddressLine2 = "Barford Road",
                    AddressTown = "Shirley",
                    AddressPostcode = "B90 3QR",
                    PrimaryImageUrl = null,
                    AddressCounty = null,
                    LastActionCompleted = WorkflowStepType.BookValuation,
                    MarketPrice = 0,
                    PublishDate = null,
                    ContractsExchangedDate = null,
                    LastActionDate = new DateTime(2020, 1, 15),
                    ToLet = false,
                    PriceQualifier = PriceQualifier.Default,
                    RentFrequency = null,
                    RegionType = "England",
                    MarketPriceFormatted = null,
                    PropertyTimeZone = IanaTimeZone.EuropeLondon,
                    MinAdvertPrice = 0,
                    MaxAdvertPrice = 0
                });

            DashboardProperties = dashboardProperties;
        }

        /// <summary>
        /// Three price-editing answers: the first two refuse with the same reason text, and the
        /// third allows editing with an empty reason.
        /// </summary>
        private static void SetCanEditPriceModels()
        {
            CanEditPriceModels = new List<CanEditPriceModel>
                               {
                                   new() {Reason = "Sorry, you have active offers and / or extras for this property so you can't change the price at this stage", Value = false},
                                   new() {Reason = "Sorry, you have active offers and / or extras for this property so you can't change the price at this stage", Value = false},
                                   new() {Reason = "", Value = true}
                               };
        }

        /// <summary>
        /// Holds one pre-active record for id 5, with an expert booking on the morning two days
        /// before Init.
        /// </summary>
        private static void SetPreactivePropertyDetails()
        {
            var dateNow = DateTime.Now;
            var twoDaysAgo = dateNow.AddDays(-2);
            // Keeps only the calendar date of twoDaysAgo and sets the time to 09:30:00; for
            // example, Init at 15:00 on one day yields 09:30 two days earlier. This constructor
            // gives a DateTime of unspecified kind, unlike the local-kind values from
            // DateTime.Now.
            var dateExpert = new DateTime(twoDaysAgo.Year, twoDaysAgo.Month, twoDaysAgo.Day, 9, 30, 0);

            PreactivePropertyDetails = new List<PropertyPreactiveResponseModel>
                                     {
                                         new()
                                         {
                                             // Id and address match dashboard entry 5; the
                                             // instruct, publish and scheduled marketing dates
                                             // stay null and no DIY model is attached.
                                             Id = 5, 
                                             Expert = new PropertyExpertResponseModel
                                                      {
                                                          Forename = "Jordan",
                                                          Surname = "Ellis",
                                                          ImageUrl = "https://assets.example/web-images/mobile_app/lpe_portrait.png",
                                                          PhoneNumber = DemoModeData.HeadOfficePhoneNumber,
                                                          AgentId = 1
                                                      },
                                             Address = DemoModeData.PropertyList.SixtyFiveBarfordRoad.Address, 
                                             ValuationId = 1,
                                             HasValuation = true,
                                             InitialBoardOrdered = false,
                                             BookExpertDate = dateExpert,
                                             BookingId = 1,
                                             BookingIsConfirmed = true,
                                             InstructDate = null,
                                             PublishDate = null,
                                             ScheduledMarketingDate = null,
                                             LastActionCompleted = WorkflowStepType.Valuation,
                                             ToLet = false,
                                             PropertiesCount = 3,
                                             ApproveListingCurrentStep = 0,
                                             IsDiy = false,
                                             DiyViewModel = null,
                                             PropertyTimeZone = IanaTimeZone.EuropeLondon
                                        }
                                     };
        }

        /// <summary>
        /// Holds one active record for id 8 with only Id and Images set; the other members keep
        /// their defaults, so prices and dates are null, the flags are false and PriceQualifier has
        /// its zero value.
        /// </summary>
        private static void SetActivePropertyDetails()
        {
            ActivePropertyDetails = new List<ActivePropertyResponseModel>
                                    {
                                        new()
                                        {
                                            Id = 8, 
                                            Images = new List<PropertyImageModel>
                                                                     {
                                                                         new()
                                                                                                        {
                                                                                                            // Same image URL as the dashboard entry for id 8.
                                                                                                            Url = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg"
                                                                                                        }
                                                                     }
                                        },
                                    };
        }

        /// <summary>
        /// Builds a single detail model for id 5, with the address split into line, town and
        /// postcode parts that match the dashboard entry, no image and a zero market price.
        /// </summary>
        private static void SetPropertyDetails()
        {
            PropertyDetails = new PropertyResponseModel
            {
                Id = 5,
                Address = DemoModeData.PropertyList.SixtyFiveBarfordRoad.Address,
                Line1 = "65",
                Line2 = "Barford Road",
                Town = "Shirley",
                County = null,
                Postcode = "B90 3QR",
                PrimaryImageUrl = null,
                LastActionCompleted = WorkflowStepType.BookValuation,
                MarketPrice = 0,
                PublishDate = null,
                ToLet = false,
                PriceQualifier = PriceQualifier.Default,
                RentFrequency = null,
                RegionType = "England",
                PropertyTimeZone = IanaTimeZone.EuropeLondon
            };
        }
    }
}
