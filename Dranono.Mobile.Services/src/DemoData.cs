/*
 * Holds an in-memory set of sample account, viewing and property data, kept in public static
 * properties that other code reads directly. The static constructor calls Init once, on the first
 * access to any member. Init then rebuilds every property in a fixed order. SetViewingDetails
 * indexes into the three viewing collections, so it must run after their setters. All event dates
 * are offsets from DateTime.Today at the moment Init runs, so calling Init again moves them to the
 * current day.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Utils.Constants;
using Dranono.Mobile.Services.Account.Models.Response;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Viewings.Models.Response;

namespace Dranono.Mobile.Services
{
    /// <summary>
    /// Every property has a public setter and no locking, so any caller can replace a collection,
    /// or change it in place, for all other readers.
    /// </summary>
    public static class DemoData
    {
        /// <summary>
        /// The user id passed to the constructor (4) matches UserIdTo on the received viewings and
        /// Id in CustomerProfile, which ties the sample records to one account.
        /// </summary>
        public static LoggedInUserModel LoggedInUser { get; set; }
        public static List<ViewingsResponseModel.ViewingResponseModel> ArrangedViewings { get; set; }
        public static ViewingsResponseModel.ViewingResponseModel AwaitingViewingRequest { get; set; }
        public static List<ViewingsResponseModel.ViewingResponseModel> HistoricalViewings { get; set; }
        /// <summary>
        /// Keyed by the nullable BookingId of each viewing, giving seven entries with keys 7, 8, 6,
        /// 2, 3, 4 and 5. Dictionary rejects a null key, so a viewing with a null BookingId would
        /// make SetViewingDetails throw. Two viewings with the same BookingId would share one
        /// entry, because the indexer overwrites silently.
        /// </summary>
        public static Dictionary<int?, ViewingDetailResponseModel> ViewingDetails { get; set; }
        public static CustomerProfileResponseModel CustomerProfile { get; set; }
        public static List<IPropertyModel> MyProperties { get; set; }

        /// <summary>
        /// If Init throws here, for example because the IoC lookup in SetMyProperties fails, the
        /// runtime wraps the error in a TypeInitializationException. DemoData then stays unusable
        /// for the rest of the process.
        /// </summary>
        static DemoData()
        {
            Init();
        }

        /// <summary>
        /// Each call creates new objects for every property. References that callers took earlier
        /// still point to the old objects. SetLoggedInUser and SetCustomerProfile do not depend on
        /// the others, but SetViewingDetails reads ArrangedViewings[0..1], AwaitingViewingRequest
        /// and HistoricalViewings[0..3]. Running it earlier fails with a NullReferenceException,
        /// and running it with shorter lists fails with an ArgumentOutOfRangeException.
        /// </summary>
        public static void Init()
        {
            SetLoggedInUser();
            SetArrangedViewings();
            SetAwaitingViewing();
            SetHistoricalViewings();
            SetViewingDetails();
            SetCustomerProfile();
            SetMyProperties();
        }

        private static void SetLoggedInUser()
        {
            // PropertyCount = 2 matches the two entries that SetMyProperties adds. The name, email
            // and date of birth are repeated by hand in SetCustomerProfile, so an edit to one does
            // not carry over to the other.
            LoggedInUser = new LoggedInUserModel(4, "sampledemo@mail.example", IanaTimeZone.EuropeLondon)
            {
                Forename = "Sam",
                Surname = "Example",
                Phone = "01632 960155",
                DateOfBirth = new DateTime(1980, 10, 10),
                HasInstructed = true,
                HasMortgages = false,
                IsAgent = false,
                IsAvAgent = false,
                IsBuyer = false,
                IsBuyerAgent = false,
                OptedInSavePropertiesEmails = true,
                PropertyCount = 2,
                PublicUserId = null,
                Title = "Mr",
                IsDemoModeEnabled = true,
            };
        }

        /// <summary>
        /// The list is built locally and assigned only at the end, so the property switches from
        /// the old list to the complete new one in a single step.
        /// </summary>
        private static void SetArrangedViewings()
        {
            List<ViewingsResponseModel.ViewingResponseModel> response =
                new List<ViewingsResponseModel.ViewingResponseModel>();
            // This viewing was booked by user 1 for the demo user (UserIdTo 4) on property 8.
            // EventDate is Today + 1 day + 11 h. For example, if Init runs on 3 March, the time is
            // 11:00 on 4 March, with no time-zone conversion applied.
            response.Add(new ViewingsResponseModel.ViewingResponseModel
            {
                PropertyId = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                EventDate = DateTime.Today.AddDays(1).AddHours(11),
                UserIdBy = 1,
                UserIdTo = 4,
                ViewingWithId = 1,
                ViewingWith = DemoModeData.UserList.Buyer1.Name,
                AppointmentReference = null,
                IsAccompaniedViewing = false,
                IsAuction = false,
                IsOwnProperty = true,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                State = "arranged",
                ToLet = false,
                BookingId = 7,
            });
            // Here the direction is reversed: the demo user (UserIdBy 4) booked with user 8. The
            // time, Today + 1 day + 10 h 30 min, is earlier than the first entry, so the list is
            // not in date order.
            response.Add(new ViewingsResponseModel.ViewingResponseModel
            {
                PropertyId = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                EventDate = DateTime.Today.AddDays(1).AddHours(10).AddMinutes(30),
                UserIdBy = 4,
                UserIdTo = 8,
                ViewingWithId = 8,
                ViewingWith = DemoModeData.UserList.BuyerMaryWalters.Name,
                AppointmentReference = null,
                IsAccompaniedViewing = false,
                IsAuction = false,
                IsOwnProperty = true,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                State = "arranged",
                ToLet = false,
                BookingId = 8,
            });

            ArrangedViewings = response;
        }

        /// <summary>
        /// This is a single viewing rather than a list. It falls two days ahead at 11:00, and it is
        /// the only sample with State "PendingSelf", AwaitingConfirmationTo true and ViewingAs set.
        /// Its BookingId 6 is the key for its entry in ViewingDetails.
        /// </summary>
        private static void SetAwaitingViewing()
        {
            AwaitingViewingRequest = new ViewingsResponseModel.ViewingResponseModel
            {
                PropertyId = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                EventDate = DateTime.Today.AddDays(2).AddHours(11),
                UserIdBy = 2,
                UserIdTo = 4,
                ViewingWithId = 2,
                ViewingWith = DemoModeData.UserList.Buyer2.Name,
                AppointmentReference = null,
                IsAccompaniedViewing = false,
                IsAuction = false,
                IsOwnProperty = true,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                AwaitingConfirmationTo = true,
                State = "PendingSelf",
                ToLet = false,
                BookingId = 6,
                ViewingAs = "Seller",
            };
        }

        /// <summary>
        /// Four past viewings on property 8, all with State "After" and BuyerAttended true, are
        /// added in this order: Today − 6 days at 16:00, Today − 6 days at 15:00, Today − 5 days at
        /// 16:30 and Today − 5 days at 14:00. The list is not sorted by time.
        /// </summary>
        private static void SetHistoricalViewings()
        {
            List<ViewingsResponseModel.ViewingResponseModel> response =
                new List<ViewingsResponseModel.ViewingResponseModel>();
            // This entry has BookingId 2, and the next three use 3, 4 and 5. They must not clash
            // with 6, 7 and 8, or their detail entries would overwrite each other.
            response.Add(new ViewingsResponseModel.ViewingResponseModel
            {
                PropertyId = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                EventDate = DateTime.Today.AddDays(-6).AddHours(16),
                UserIdBy = 7,
                UserIdTo = 4,
                ViewingWithId = 7,
                ViewingWith = DemoModeData.UserList.Buyer5.Name,
                BuyerAttended = true,
                AppointmentReference = null,
                IsAccompaniedViewing = false,
                IsAuction = false,
                IsOwnProperty = true,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                AwaitingConfirmationTo = false,
                State = "After",
                ToLet = false,
                BookingId = 2,
            });
            response.Add(new ViewingsResponseModel.ViewingResponseModel
            {
                PropertyId = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                EventDate = DateTime.Today.AddDays(-6).AddHours(15),
                UserIdBy = 5,
                UserIdTo = 4,
                ViewingWithId = 5,
                ViewingWith = DemoModeData.UserList.Buyer3.Name,
                BuyerAttended = true,
                AppointmentReference = null,
                IsAccompaniedViewing = false,
                IsAuction = false,
                IsOwnProperty = true,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                AwaitingConfirmationTo = false,
                State = "After",
                ToLet = false,
                BookingId = 3,
            });
            response.Add(new ViewingsResponseModel.ViewingResponseModel
            {
                PropertyId = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                EventDate = DateTime.Today.AddDays(-5).AddHours(16).AddMinutes(30),
                UserIdBy = 3,
                UserIdTo = 4,
                ViewingWithId = 3,
                ViewingWith = DemoModeData.UserList.BuyerSeller.Name,
                BuyerAttended = true,
                AppointmentReference = null,
                IsAccompaniedViewing = false,
                IsAuction = false,
                IsOwnProperty = true,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                AwaitingConfirmationTo = false,
                State = "After",
                ToLet = false,
                BookingId = 4,
            });
            response.Add(new ViewingsResponseModel.ViewingResponseModel
            {
                PropertyId = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                EventDate = DateTime.Today.AddDays(-5).AddHours(14),
                UserIdBy = 6,
                UserIdTo = 4,
                ViewingWithId = 6,
                ViewingWith = DemoModeData.UserList.Buyer4.Name,
                BuyerAttended = true,
                AppointmentReference = null,
                IsAccompaniedViewing = false,
                IsAuction = false,
                IsOwnProperty = true,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                AwaitingConfirmationTo = false,
                State = "After",
                ToLet = false,
                BookingId = 5,
            });

            HistoricalViewings = response;
        }

        /// <summary>
        /// Each entry is keyed by a viewing's BookingId, so that viewing's detail can be found by
        /// booking. The arranged and awaiting entries take PropertyId from their own viewing. The
        /// four historical entries take PropertyId from AwaitingViewingRequest instead. Both
        /// sources hold 8 here, but changing a historical viewing's PropertyId would not change its
        /// detail entry.
        /// </summary>
        private static void SetViewingDetails()
        {
            // Each entry gets fresh, empty BuyerAdditionalDetails and TenantAdditionalDetails
            // objects and an empty ViewingPurpose, so readers get non-null detail objects.
            Dictionary<int?, ViewingDetailResponseModel> viewingDetails =
                new Dictionary<int?, ViewingDetailResponseModel>();

            // For arranged viewings
            viewingDetails[ArrangedViewings[0].BookingId] = new ViewingDetailResponseModel
            {
                PropertyId = ArrangedViewings[0].PropertyId,
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                ViewerContactNumber = "07700 900318",
                BuyerDetails = new ViewingDetailResponseModel.BuyerAdditionalDetails(),
                AccompaniedViewing = false,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                TenantDetails = new ViewingDetailResponseModel.TenantAdditionalDetails(),
                ViewingPurpose = "",
            };
            viewingDetails[ArrangedViewings[1].BookingId] = new ViewingDetailResponseModel
            {
                PropertyId = ArrangedViewings[1].PropertyId,
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                ViewerContactNumber = "07700 900318",
                BuyerDetails = new ViewingDetailResponseModel.BuyerAdditionalDetails(),
                AccompaniedViewing = false,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                TenantDetails = new ViewingDetailResponseModel.TenantAdditionalDetails(),
                ViewingPurpose = "",
            };

            // For awaiting viewing
            viewingDetails[AwaitingViewingRequest.BookingId] = new ViewingDetailResponseModel
            {
                PropertyId = AwaitingViewingRequest.PropertyId,
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                ViewerContactNumber = "07700 900318",
                BuyerDetails = new ViewingDetailResponseModel.BuyerAdditionalDetails(),
                AccompaniedViewing = false,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                TenantDetails = new ViewingDetailResponseModel.TenantAdditionalDetails(),
                ViewingPurpose = "",
            };

            // For historical viewings
            viewingDetails[HistoricalViewings[0].BookingId] = new ViewingDetailResponseModel
            {
                PropertyId = AwaitingViewingRequest.PropertyId,
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                ViewerContactNumber = "01632 960981",
                BuyerDetails = new ViewingDetailResponseModel.BuyerAdditionalDetails(),
                AccompaniedViewing = false,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                TenantDetails = new ViewingDetailResponseModel.TenantAdditionalDetails(),
                ViewingPurpose = "",
            };
            // Entries for HistoricalViewings[1] to [3] (bookings 3, 4 and 5) differ from
            // HistoricalViewings[0] only in ViewerContactNumber, which matches the arranged and
            // awaiting entries.
            viewingDetails[HistoricalViewings[1].BookingId] = new ViewingDetailResponseModel
            {
                PropertyId = AwaitingViewingRequest.PropertyId,
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                ViewerContactNumber = "07700 900318",
                BuyerDetails = new ViewingDetailResponseModel.BuyerAdditionalDetails(),
                AccompaniedViewing = false,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                TenantDetails = new ViewingDetailResponseModel.TenantAdditionalDetails(),
                ViewingPurpose = "",
            };
            viewingDetails[HistoricalViewings[2].BookingId] = new ViewingDetailResponseModel
            {
                PropertyId = AwaitingViewingRequest.PropertyId,
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                ViewerContactNumber = "07700 900318",
                BuyerDetails = new ViewingDetailResponseModel.BuyerAdditionalDetails(),
                AccompaniedViewing = false,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                TenantDetails = new ViewingDetailResponseModel.TenantAdditionalDetails(),
                ViewingPurpose = "",
            };
            viewingDetails[HistoricalViewings[3].BookingId] = new ViewingDetailResponseModel
            {
                PropertyId = AwaitingViewingRequest.PropertyId,
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                ViewerContactNumber = "07700 900318",
                BuyerDetails = new ViewingDetailResponseModel.BuyerAdditionalDetails(),
                AccompaniedViewing = false,
                ListingId = "0",
                PropertyTimeZone = IanaTimeZone.EuropeLondon,
                TenantDetails = new ViewingDetailResponseModel.TenantAdditionalDetails(),
                ViewingPurpose = "",
            };

            // The property is assigned only after all seven entries are in place, so it never
            // exposes a partly filled dictionary.
            ViewingDetails = viewingDetails;
        }

        /// <summary>
        /// CanUpdateCustomerDetails is false, and PrimaryContactNumber is set to "Other", which
        /// matches the one filled PhoneOther value. Latitude and Longitude stay null, so the home
        /// address carries no coordinates.
        /// </summary>
        private static void SetCustomerProfile()
        {
            CustomerProfile = new CustomerProfileResponseModel
            {
                UserDetails = new CustomerProfileResponseModel.UserDetailsResponseModel
                {
                    Id = 4,
                    Title = "Mr",
                    Forename = "Sam",
                    Surname = "Example",
                    Email = "sampledemo@mail.example",
                    PhoneHome = "01632 960155",
                    PhoneMobile = "07700 900155",
                    PhoneOther = "07700 900799",
                    DateOfBirth = new DateTime(1980, 10, 10),
                    PrimaryContactNumber = "Other",
                    Gender = null,
                    Active = true,
                    NewEmail = "",
                    PropertyToSell = false,
                    PropertyToLet = false,
                    TimeZone = IanaTimeZone.EuropeLondon,
                    UserDiscriminator = "Customer"
                },
                HomeAddress = new CustomerProfileResponseModel.HomeAddressResponseModel
                {
                    NameNumber = "12",
                    Street = "Sample Street",
                    Town = "Sampleton",
                    County = "West Midlands",
                    Postcode = "AB1 2CD",
                    Latitude = null,
                    Longitude = null,
                },
                CanUpdateCustomerDetails = false,
            };
        }

        /// <summary>
        /// The first property's Id 8 matches the PropertyId of every sample viewing. The second
        /// property, Id 5, has no viewings in this data.
        /// </summary>
        private static void SetMyProperties()
        {
            var myPropertiesTemp = new List<IPropertyModel>();
            // Each PropertyModel gets its own IWorkFlowStepTypeRulesService from IoC.Container.
            // The container must therefore be configured before DemoData is first touched, because
            // the static constructor reaches this line through Init.
            myPropertiesTemp.Add(new PropertyModel(IoC.Container.Get<IWorkFlowStepTypeRulesService>())
            {
                Id = 8,
                Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                AddressLine1 = "98",
                AddressLine2 = "Example Road",
                AddressTown = "Birmingham",
                AddressPostcode = "AB3 4EF",
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
            });
            myPropertiesTemp.Add(new PropertyModel(IoC.Container.Get<IWorkFlowStepTypeRulesService>())
            {
                Id = 5,
                Address = DemoModeData.PropertyList.SixtyFiveBarfordRoad.Address,
                AddressLine1 = "65",
                AddressLine2 = "Sample Road",
                AddressTown = "Shirley",
                AddressPostcode = "AB5 6GH",
                ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage4.jpeg",
            });
            // Assigned after both properties are added, the same pattern as the viewing setters,
            // so the property holds either the previous list or the complete new one.
            MyProperties = myPropertiesTemp;
        }
    }
}
