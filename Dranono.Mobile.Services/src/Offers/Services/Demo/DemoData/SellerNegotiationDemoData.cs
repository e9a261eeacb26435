/*
 * Builds a static, in-memory seller negotiation for demo mode from a seeded list of offer history
 * entries across three offers. The static constructor runs Init once, so SellerNegotiationModel is
 * ready on first use. Each later Init refreshes the two base times and rebuilds the model for the
 * given offer and status. The seed list is created only on the first call and then kept, so flags
 * changed through SetNegotiateForMe survive later Init calls and the entries keep the dates from
 * that first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Utils.Constants;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Property.Services.Demo.DemoData;

namespace Dranono.Mobile.Services.Offers.Services.Demo.DemoData
{
    public static class SellerNegotiationDemoData
    {
        /// <summary>
        /// Seed data shared by all calls, holding entries for offers 1 to 3 that are filtered by
        /// OfferId when the model is built.
        /// </summary>
        private static List<OfferHistoryResponseModel> _offerHistoryResponseModels;
        /// <summary>
        /// Base times five days before today at 09:00 and 17:00, used by the seed entries; the
        /// 09:00 time also drives the dates in the buyer details.
        /// </summary>
        private static DateTime _offerDateTimeAm;
        private static DateTime _offerDateTimeFivePm;

        /// <summary>
        /// Comment text for the single entry of offer 2.
        /// </summary>
        private const string IncreasedOfferComment = "Increased offer to asking price, I hope this and the fact we are first time buyers puts us in a good position.";

        /// <summary>
        /// Runs before first access to any static member, building the model for offer 1 with
        /// OfferMade.
        /// </summary>
        static SellerNegotiationDemoData()
        {
            Init(OfferStatus.OfferMade, 1);
        }

        /// <summary>
        /// Order matters: the times are set before InitData reads them, and InitData runs before
        /// SetSellerNegotiationModel filters its list. Each call replaces SellerNegotiationModel,
        /// dropping any changes made to the previous instance.
        /// </summary>
        public static void Init(OfferStatus offerStatus = OfferStatus.OfferMade, int offerId = 1)
        {
            // E.g. if today is the 10th, this gives the 5th at 09:00 and the next line gives the
            // 5th at 17:00.
            _offerDateTimeAm = DateTime.Today.AddDays(-5).AddHours(9);
            _offerDateTimeFivePm = DateTime.Today.AddDays(-5).AddHours(17);
            InitData();
            SetSellerNegotiationModel(offerStatus, offerId);
        }
        
        private static void InitData()
        {
            // Seeds only once, so later calls keep the existing entries, including their first
            // dates and any ExpertNegotiating changes.
            if (_offerHistoryResponseModels == null)
            {
                _offerHistoryResponseModels = new List<OfferHistoryResponseModel>
                {
                    new OfferHistoryResponseModel
                    {
                        // Entries are grouped by offer but not sorted by Id, and the last entry of
                        // each offer in this order becomes the buyer. For offer 1 that is the
                        // Buyer3 entry, not the seller's Acceptable entry listed first, and for
                        // offer 3 it is the Buyer4 entry after the seller's Declined one.
                        ActionedUserFullName = DemoModeData.UserList.Seller.Name,
                        Amount = 252000,
                        Date = _offerDateTimeAm,
                        Id = 2,
                        OfferId = 1,
                        DranoNoUserId = 4,
                        Status = OfferStatus.Acceptable,
                    },
                    new OfferHistoryResponseModel
                    {
                        ActionedUserFullName = DemoModeData.UserList.Buyer3.Name,
                        Amount = 252000,
                        Comment = "First time buyer and ready to move at your pace.",
                        Date = _offerDateTimeAm,
                        Id = 1,
                        OfferId = 1,
                        DranoNoUserId = 5,
                        Status = OfferStatus.OfferMade,
                    },
                    new OfferHistoryResponseModel
                    {
                        ActionedUserFullName = DemoModeData.UserList.Buyer4.Name,
                        Amount = 250000,
                        Comment = IncreasedOfferComment,
                        Date = DateTime.Today.AddDays(-5).AddHours(21),
                        Id = 3,
                        OfferId = 2,
                        DranoNoUserId = 6,
                        Status = OfferStatus.OfferMade,
                        ExpertNegotiating = false
                    },
                    new OfferHistoryResponseModel
                    {
                        ActionedUserFullName = DemoModeData.UserList.Seller.Name,
                        Amount = 250000,
                        Date = _offerDateTimeFivePm,
                        Id = 5,
                        OfferId = 3,
                        DranoNoUserId = 4,
                        Status = OfferStatus.Declined
                    },
                    new OfferHistoryResponseModel
                    {
                        ActionedUserFullName = DemoModeData.UserList.Buyer4.Name,
                        Amount = 248000,
                        Comment = "First time buyer, would like to move fast.",
                        Date = _offerDateTimeFivePm,
                        Id = 4,
                        OfferId = 3,
                        DranoNoUserId = 6,
                        Status = OfferStatus.OfferMade,
                        ExpertNegotiating = false
                    }
                };
            }
        }

        public static SellerNegotiationResponseModel SellerNegotiationModel { get; set; }

        private static void SetSellerNegotiationModel(OfferStatus offerStatus, int offerId)
        {
            string buyerFullname = string.Empty;
            string buyerForename = string.Empty;
            string buyerSurname = string.Empty;
            int buyerId = 0;
            // FindAll returns an empty list for an unknown id. E.g. offerId 4 gives buyer id 0,
            // empty names and an empty history.
            var offersByOfferId = _offerHistoryResponseModels.FindAll(x => x.OfferId == offerId);
            
            if (offersByOfferId != null && offersByOfferId.Count > 0)
            {
                // The last entry of the offer, in seed order, supplies the buyer's id and full
                // name.
                buyerId = offersByOfferId.Last().DranoNoUserId;
                buyerFullname = offersByOfferId.Last().ActionedUserFullName;
                // Splits on single spaces, taking the first part as forename and the last as
                // surname. So "A B C" gives A and C, while a one-word name leaves both empty.
                var nameParts = buyerFullname.Split(' ');
                if (nameParts.Count() > 1)
                {
                    buyerForename = nameParts.First();
                    buyerSurname = nameParts.Last();
                }
            }
            
            // Rebuilt from scratch on every call, and only OfferHistories, the buyer fields,
            // OfferStatus and CanWithdrawOffer vary. CanWithdrawOffer is false only for Accepted,
            // and LastOfferHistoryId stays 1 for every offer. The property fields come from the
            // dashboard property with Id 8, which must exist, or Find returns null and the member
            // access throws.
            SellerNegotiationModel = new SellerNegotiationResponseModel
            {
                BuyerId = buyerId,
                BuyerName = buyerFullname,
                BuyerHasLawyer = false,
                BuyerAdditionalDetails = new BuyerAdditionalDetailsResponseModel
                {
                    IsInChain = false,
                    MortgageAgreementStatus = MortgageAgreementStatus.AgreedInPrinciple,
                    MoveTimeframe = _offerDateTimeAm.AddMonths(3),
                    PropertyId = 1,
                    SaleProgression = SaleProgressOption.NotOnTheMarket,
                    TimeOnMarket = _offerDateTimeAm.AddDays(-2),
                    MortgageRequired = true,
                    PropertyToSell = false,
                },
                BuyingAgent = new ExpertViewModel
                {
                    Email = "Email not available",
                    Fullname = "Name not available",
                    Phone = "Contact number not available"
                },
                CanOffereeNegotiate = true,
                CanWithdrawOffer = offerStatus != OfferStatus.Accepted,
                DefaultLawyer = new LawyerDetailsResponseModel
                {
                    Email = "demo.lawyer@mail.example",
                    Firm = "Sample Conveyancing Firm",
                    Id = 3,
                    Name = DemoModeData.UserList.BuyerSeller.Name,
                    Reference = "advancedingo/nops/ds",
                    Telephone = "01632 960000"
                },
                Lawyer = new LawyerDetailsResponseModel
                {
                    Email = "demo.lawyer@mail.example",
                    Firm = "Sample Conveyancing Firm",
                    Id = 3,
                    Name = DemoModeData.UserList.BuyerSeller.Name,
                    Reference = "advancedingo/nops/ds",
                    Telephone = "01632 960000"
                },
                Expert = new ExpertResponseModel
                {
                    Fullname = DemoModeData.UserList.Expert.Name,
                    Id = 1
                },
                LastOfferHistoryId = 1,
                NegotiationExpert = new ExpertResponseModel
                {
                    Fullname = DemoModeData.UserList.Expert.Name,
                    Id = 1
                },
                OfferHistories = offersByOfferId,
                OfferStatus = offerStatus,
                AdditionalBuyers = new List<OffererResponseModel>
                {
                    new OffererResponseModel
                    {
                        // The single additional buyer repeats the main buyer's id and name, with
                        // the split name parts.
                        Id = buyerId,
                        Name = buyerFullname,
                        Forename = buyerForename,
                        Surname = buyerSurname
                    }
                },
                Property = new Offers.Models.Domain.OfferNegotiation.NegotiationPropertyModel
                {
                    Address = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).Address,
                    Id = 1,
                    ImageUrl = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).PrimaryImageUrl,
                    LastActionCompleted = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).LastActionCompleted,
                    MarketPrice = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).MarketPrice,
                    PropertyTimeZone = IanaTimeZone.EuropeLondon,
                    RegionType = RegionType.England,
                }
            };
        }

        /// <summary>
        /// Sets the flag on every seeded entry of the offer, and an id with no entries changes
        /// nothing.
        /// </summary>
        private static void SetExpertNegotiationOnOffers(int offerId, bool isExpertNegotationEnabled)
        {
            foreach (var model in _offerHistoryResponseModels)
            {
                if (model.OfferId == offerId)
                {
                    model.ExpertNegotiating = isExpertNegotationEnabled;
                }
            }
        }

        /// <summary>
        /// Changes only the seeded entries and does not rebuild SellerNegotiationModel. Because
        /// InitData never reseeds, the flag also stays after a later Init.
        /// </summary>
        public static void SetNegotiateForMe(int offerId, bool isExpertNegotationEnabled)
        {
            SetExpertNegotiationOnOffers(offerId, isExpertNegotationEnabled);
        }
    }
}
