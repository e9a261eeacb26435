/*
 * Stands in for IBuyerNegotiationService with fixed in-memory data instead of network calls. Every
 * method returns a completed task holding a Refit ApiResponse that reports HTTP 200. GetOffer
 * builds one accepted negotiation with a buyer, a seller, two history entries, buyer details and
 * the property. The two write methods ignore their request and return an OK response with an empty
 * string body. Nothing is stored between calls, so the write methods never change what GetOffer
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Utils.Constants;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;
using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Enums;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Demo
{
    public class BuyerNegotiationDemoService : IBuyerNegotiationService
    {
        /// <summary>
        /// Both arguments are ignored, so every negotiation type and offer id yields the same
        /// accepted negotiation.
        /// </summary>
        public async Task<ApiResponse<BuyerNegotiationResponseModel>> GetOffer(string negotiationType, int offerId)
        {
            // Feeds only Property.MarketPrice below; the 337000 offer amounts are separate
            // literals, so the accepted offer sits 2000 above the market price.
            const int price = 335000;
            var response = new BuyerNegotiationResponseModel
            {
                BuyerId = 4,
                BuyerName = "Sam Carter",
                OfferStatus = OfferStatus.Accepted,
                SellerId = 1,
                SellerName = "Nora Vale",
                LastOfferHistoryId = 10,
                OfferHistories = new List<OfferHistoryResponseModel>()
                {
                    new OfferHistoryResponseModel()
                    {
                        // Histories run newest id first: 11 (Accepted) and then 10 (OfferMade).
                        // Both are for offer 4 by user 4 (the buyer) and share the same time,
                        // 18:30 yesterday. Because the time is relative to DateTime.Today, the
                        // demo always shows yesterday evening.
                        Id = 11,
                        OfferId = 4,
                        Amount = 337000,
                        Date = DateTime.Today.AddDays(-1).AddHours(18).AddMinutes(30),
                        DranoNoUserId = 4,
                        Status = OfferStatus.Accepted,
                        ExpertNegotiating = false
                    },
                    new OfferHistoryResponseModel()
                    {
                        Id = 10,
                        OfferId = 4,
                        Amount = 337000,
                        Date = DateTime.Today.AddDays(-1).AddHours(18).AddMinutes(30),
                        DranoNoUserId = 4,
                        Status = OfferStatus.OfferMade,
                        ExpertNegotiating = false
                    }
                },
                AdditionalBuyers = new List<OffererResponseModel>()
                {
                    new OffererResponseModel
                    {
                        // The additional buyer repeats the main buyer (Id 4, Sam Carter) rather
                        // than adding a second person.
                        Id = 4,
                        Name = "Sam Carter",
                        Forename = "Sam",
                        Surname = "Carter",
                        Email = "Samdemo@demo.example",
                        Phone = "0800 000 0000",
                        DateOfBirth = new DateTime(1990,01,01)
                    }
                },
                Expert = new ExpertResponseModel { Fullname = DemoModeData.UserList.Expert.Name, Id = 1 },
                BuyerAdditionalDetails = new BuyerAdditionalDetailsResponseModel
                {
                    IsInChain = false,
                    MortgageAgreementStatus = MortgageAgreementStatus.AgreedInPrinciple,
                    MoveTimeframe = DateTime.Today.AddMonths(3),
                    PropertyId = 1,
                    SaleProgression = SaleProgressOption.NotOnTheMarket,
                    TimeOnMarket = DateTime.Today.AddDays(-7),
                    MortgageRequired = true,
                    PropertyToSell = false
                },
                Property = new NegotiationPropertyModel
                {
                    Address = DemoModeData.PropertyList.SeventyFranktonClose.Address,
                    Id = 9,
                    ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage5.jpeg",
                    LastActionCompleted = WorkflowStepType.UnderOffer,
                    MarketPrice = price,
                    PropertyTimeZone = IanaTimeZone.EuropeLondon,
                    RegionType = RegionType.England
                },
                CanWithdrawOffer = true,
                Lawyer = new LawyerDetailsResponseModel { Id = 100 },
                IsBuyerOwnLawyerEnabled = true,
                SellerHasLawyer = true
            };


            // The HttpResponseMessage carries a request and a 200 status, so the ApiResponse
            // reports success and exposes the model as its content.
            return await Task.FromResult(new ApiResponse<BuyerNegotiationResponseModel>(
                new HttpResponseMessage { RequestMessage = new HttpRequestMessage(), StatusCode = HttpStatusCode.OK }, response, null));
        }

        /// <summary>
        /// The counter-offer model is discarded and nothing is recorded, so GetOffer still returns
        /// the accepted negotiation afterwards.
        /// </summary>
        public async Task<ApiResponse<string>> DeclineAndNegotiateOffer(CounterOfferRequestModel model)
        {
            return await OkApiResponse;
        }

        public async Task<ApiResponse<string>> WithdrawOffer(WithdrawOfferRequestModel model)
        {
            return await OkApiResponse;
        }

        /// <summary>
        /// Expression-bodied, so each access builds a new completed task, message and response
        /// rather than sharing one instance between calls.
        /// </summary>
        private Task<ApiResponse<string>> OkApiResponse => Task.FromResult(new ApiResponse<string>(
            new HttpResponseMessage { RequestMessage = new HttpRequestMessage(), StatusCode = HttpStatusCode.OK }, string.Empty, null));
    }
}
