/*
 * Builds fixed offer lists for the app's demo mode and exposes each as a paged response model, one
 * for each offer state: awaiting action, accepted, awaiting response and declined. Init fills each
 * state in three steps: the item list, then paging metadata that counts that list, then the public
 * model that wraps both. Items take addresses, names and market prices from DemoModeData and
 * PropertyDemoData, so those must be usable first. The static constructor runs Init on first use
 * of the class, and calling Init again replaces every list and model with new instances and
 * recomputes the relative action dates.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Common.Utils.Constants;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Property.Services.Demo.DemoData;

namespace Dranono.Mobile.Services.Offers.Services.Demo.DemoData
{
    public static class OfferDemoData
    {
        /// <summary>
        /// Fixed ids for the demo offers; every item below takes its OfferId from here rather than
        /// from a literal number.
        /// </summary>
        public static class DemoOfferIds
        {
            public const int ProvisionallyAccepted = 1;
            public const int AwaitingResponseFromSeller = 2;
            public const int DeclinedOffer = 3;
            public const int MadeOffer = 4;
        }

        /// <summary>
        /// Runs Init the first time any member of the class is touched, so the public models are
        /// populated before their first read.
        /// </summary>
        static OfferDemoData()
        {
            Init();
        }

        /// <summary>
        /// Order matters within each group: the metadata method reads the list's Count, so running
        /// it before the list setter would dereference a null list, and the wrapper takes whatever
        /// list and metadata are set at that moment.
        /// </summary>
        public static void Init()
        {
            SetAwaitingActionOffers();
            SetAwaitingActionMetaData();
            SetOffersAwaitingAction();

            SetAcceptedOffers();
            SetAcceptedMetaData();
            SetOffersAccepted();

            // The response list is built before its metadata here, even though SetResponseOffers
            // is declared after SetAwaitingResponseMetaData in the class.
            SetResponseOffers();
            SetAwaitingResponseMetaData();
            SetOffersAwaitingResponse();

            SetDeclinedOffers();
            SetOffersDeclinedMetaData();
            SetOffersDeclined();
        }

        /// <summary>
        /// Private parts of each state; callers reach them only through the public paged models
        /// assigned by the SetOffers methods.
        /// </summary>
        private static List<OfferItemResponseModel> AwaitingActionOfferItemList { get; set; }

        private static MetaDataResponseModel AwaitingActionMetaData { get; set; }

        public static OfferPagingResponseModel OffersAwaitingActionResponseModel { get; set; }

        private static List<OfferItemResponseModel> AcceptedOfferItemList { get; set; }

        private static MetaDataResponseModel AcceptedMetaData { get; set; }

        public static OfferPagingResponseModel OffersAcceptedResponseModel { get; set; }

        private static List<OfferItemResponseModel> AwaitingResponseOfferItemList { get; set; }

        private static MetaDataResponseModel AwaitingResponseMetaData { get; set; }

        public static OfferPagingResponseModel OffersAwaitingResponseModel { get; set; }

        private static List<OfferItemResponseModel> DeclinedOfferItemList { get; set; }

        private static MetaDataResponseModel OffersDeclinedMetaData { get; set; }

        public static OfferPagingResponseModel OffersDeclinedResponseModel { get; set; }

        private static void SetAwaitingActionOffers()
        {
            // Seller agreed amount equal to BuyerOfferAmount and LastAmount, so both sides'
            // figures match at 250000.
            var agreedAmount = 250000;
            // One awaiting-action item on property 8, with the user as seller. ActionDate is five
            // days before today at 21:00: if Init runs on the 10th, it is the 5th at 21:00.
            // MarketPrice and MarketPriceFormatted are looked up from the dashboard property with
            // Id 8, so that property must already exist in PropertyDemoData.
            AwaitingActionOfferItemList = new List<OfferItemResponseModel>
            {
                new OfferItemResponseModel
                {
                    OfferId = DemoOfferIds.AwaitingResponseFromSeller,
                    PropertyId = 8,
                    Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                    ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                    BuyerName = DemoModeData.UserList.Buyer4.Name,
                    SellerName = "Stuart",
                    OtherParty = DemoModeData.UserList.Buyer4.Name,
                    NumberOfBuyers = null,
                    Title = "3 bedroom detatched",
                    OfferStatus = Enums.OfferStatus.OfferMade,
                    IsSeller = true,
                    PropertyAddress = null,
                    ActionDate = DateTime.Today.AddDays(-5).AddHours(21),
                    BuyerOfferAmount = 250000,
                    IsAccepted = false,
                    LastAmount = 250000,
                    SellerAgreeAmount = agreedAmount,
                    BuyerHasLawyer = false,
                    SellerHasLawyer = false,
                    MarketPrice = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).MarketPrice,
                    MarketPriceFormatted = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).MarketPriceFormatted
                }
            };
        }

        /// <summary>
        /// Describes one page of up to 10 items. TotalItemCount comes from the list (1 here), so
        /// the list must be set first.
        /// </summary>
        private static void SetAwaitingActionMetaData()
        {
            AwaitingActionMetaData = new MetaDataResponseModel
            {
                PageCount = 1,
                PageNumber = 1,
                PageSize = 10,
                TotalItemCount = AwaitingActionOfferItemList.Count
            };
        }

        private static void SetOffersAwaitingAction()
        {
            OffersAwaitingActionResponseModel = new OfferPagingResponseModel { OfferItems = AwaitingActionOfferItemList, PagingMetaData = AwaitingActionMetaData };
        }

        /// <summary>
        /// The accepted state has no offers. Its list is empty rather than null, so the metadata
        /// count below works and gives 0.
        /// </summary>
        private static void SetAcceptedOffers()
        {
            AcceptedOfferItemList = new List<OfferItemResponseModel>();
        }

        /// <summary>
        /// With the empty list, TotalItemCount is 0 while PageCount and PageNumber both stay 1.
        /// </summary>
        private static void SetAcceptedMetaData()
        {
            AcceptedMetaData = new MetaDataResponseModel
            {
                PageCount = 1,
                PageNumber = 1,
                PageSize = 10,
                TotalItemCount = AcceptedOfferItemList.Count
            };
        }

        private static void SetOffersAccepted()
        {
            OffersAcceptedResponseModel = new OfferPagingResponseModel { OfferItems = AcceptedOfferItemList, PagingMetaData = AcceptedMetaData };
        }

        /// <summary>
        /// Counts the awaiting-response list, which holds 2 items, so TotalItemCount is 2. It
        /// depends on SetResponseOffers having run first, as Init arranges.
        /// </summary>
        private static void SetAwaitingResponseMetaData()
        {
            AwaitingResponseMetaData = new MetaDataResponseModel
            {
                PageCount = 1,
                PageNumber = 1,
                PageSize = 10,
                TotalItemCount = AwaitingResponseOfferItemList.Count
            };
        }

        /// <summary>
        /// Two offers awaiting a response. The first is on property 8 with the user as seller,
        /// IsAccepted true and lawyers on both sides, agreed at 252000 to match the buyer's offer.
        /// The second is on property 9 with the user as buyer (IsSeller false, IsBuyer true): the
        /// buyer offers 337000 against a seller agreed amount of 335000, and its market price is
        /// given as literal values rather than a dashboard lookup.
        /// </summary>
        private static void SetResponseOffers()
        {
            // Agreed amounts for the two items, in list order.
            int agreedAmount = 252000, secondAgreedAmount = 335000;
            AwaitingResponseOfferItemList = new List<OfferItemResponseModel>
            {
                new OfferItemResponseModel
                {
                    // This item's ActionDate is five days ago at 09:00; the second item's is
                    // yesterday at 18:30.
                    OfferId = DemoOfferIds.ProvisionallyAccepted,
                    PropertyId = 8,
                    Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                    ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                    BuyerName = DemoModeData.UserList.Buyer3.Name,
                    SellerName = "Giles",
                    OtherParty = DemoModeData.UserList.Buyer3.Name,
                    NumberOfBuyers = null,
                    Title = "3 bedroom detatched",
                    OfferStatus = Enums.OfferStatus.OfferMade,
                    IsSeller = true,
                    PropertyAddress = null,
                    ActionDate = DateTime.Today.AddDays(-5).AddHours(9),
                    BuyerOfferAmount = 252000,
                    IsAccepted = true,
                    LastAmount = 252000,
                    SellerAgreeAmount = agreedAmount,
                    BuyerHasLawyer = true,
                    SellerHasLawyer = true,
                    MarketPrice = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).MarketPrice,
                    MarketPriceFormatted = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).MarketPriceFormatted
                },
                new OfferItemResponseModel
                {
                    OfferId = DemoOfferIds.MadeOffer,
                    PropertyId= 9,
                    Address = DemoModeData.PropertyList.SeventyFranktonClose.Address,
                    ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage5.jpeg",
                    BuyerName = DemoModeData.UserList.Seller.Name,
                    SellerName = "Ava",
                    OtherParty = DemoModeData.UserList.Buyer1.Name,
                    NumberOfBuyers = null,
                    Title = "4 Bedroom detached",
                    OfferStatus = Enums.OfferStatus.OfferMade,
                    IsSeller = false,
                    IsBuyer = true,
                    PropertyAddress = null,
                    ActionDate = DateTime.Today.AddDays(-1).AddHours(18).AddMinutes(30),
                    BuyerOfferAmount = 337000,
                    IsAccepted = false,
                    LastAmount = 337000,
                    SellerAgreeAmount = secondAgreedAmount,
                    BuyerHasLawyer = true,
                    SellerHasLawyer = true,
                    MarketPrice = 337000,
                    MarketPriceFormatted = "£337,000"
                }
            };
        }

        /// <summary>
        /// Wraps the two-item list and its metadata as the public awaiting-response model.
        /// </summary>
        private static void SetOffersAwaitingResponse()
        {
            OffersAwaitingResponseModel = new OfferPagingResponseModel { OfferItems = AwaitingResponseOfferItemList, PagingMetaData = AwaitingResponseMetaData };
        }

        /// <summary>
        /// One declined offer on property 8, with status Declined and SellerAgreeAmount null. It is
        /// the only demo item that sets ListingId. BuyerOfferAmount and LastAmount are both 248000,
        /// and ActionDate is five days ago at 19:00.
        /// </summary>
        private static void SetDeclinedOffers()
        {
            DeclinedOfferItemList = new List<OfferItemResponseModel>
            {
                new OfferItemResponseModel
                {
                    OfferId = DemoOfferIds.DeclinedOffer,
                    PropertyId = 8,
                    Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                    ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                    BuyerName = DemoModeData.UserList.Buyer4.Name,
                    SellerName = "Jamie",
                    OtherParty = DemoModeData.UserList.Seller.Name,
                    ListingId = "111",
                    NumberOfBuyers = null,
                    Title = "3 bedroom detached",
                    OfferStatus = Enums.OfferStatus.Declined,
                    IsSeller = true,
                    PropertyAddress = null,
                    ActionDate = DateTime.Today.AddDays(-5).AddHours(19),
                    BuyerOfferAmount = 248000,
                    IsAccepted = true,
                    LastAmount = 248000,
                    SellerAgreeAmount = null,
                    BuyerHasLawyer = true,
                    SellerHasLawyer = true,
                    MarketPrice = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).MarketPrice,
                    MarketPriceFormatted = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).MarketPriceFormatted
                }
            };
        }

        /// <summary>
        /// TotalItemCount is 1, from the single declined item.
        /// </summary>
        private static void SetOffersDeclinedMetaData()
        {
            OffersDeclinedMetaData = new MetaDataResponseModel
            {
                PageCount = 1,
                PageNumber = 1,
                PageSize = 10,
                TotalItemCount = DeclinedOfferItemList.Count
            };
        }

        /// <summary>
        /// The last step of Init; once it runs, all four public models are set.
        /// </summary>
        private static void SetOffersDeclined()
        {
            OffersDeclinedResponseModel = new OfferPagingResponseModel { OfferItems = DeclinedOfferItemList, PagingMetaData = OffersDeclinedMetaData };
        }
    }
}
