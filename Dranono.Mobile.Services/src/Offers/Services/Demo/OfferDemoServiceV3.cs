/*
 * Stands in for IOffersServiceV3 by building fixed offer lists in memory. Each list is wrapped
 * with single-page paging metadata in an HTTP 200 Refit ApiResponse. GetOffers returns three
 * offers on one property, and GetOffersMade returns one accepted offer made by user 4. Every
 * argument of both methods is ignored, and each call builds fresh models from literals with dates
 * relative to DateTime.Today.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Demo
{
    public class OfferDemoServiceV3 : IOffersServiceV3
    {
        /// <summary>
        /// The options, property id, paging and ordering arguments are ignored; a request for
        /// property 5 still returns the three offers on property 8. The list is fixed in
        /// time-descending order, even when ascending is true: 21:00, then 19:00, then 09:00, all
        /// five days ago.
        /// </summary>
        public async Task<ApiResponse<PropertyOfferResponseModel>> GetOffers(string options, int propertyId, int pageIndex, int pageSize, string orderBy = "",
            bool ascending = true)
        {
            // The offers sit around this asking price: 250000 made (equal), 248000 declined (2000
            // below) and 252000 acceptable (2000 above). The third entry writes 250000 literally
            // instead of using this constant.
            const int price = 250000;

            var model = new List<PropertyOfferModel>
            {
                new PropertyOfferModel
                {
                    // Two different offerers appear: user 6 made the offers with ids 2 and 3, and
                    // user 5 made offer 1. All three offers are on the same property owned by user
                    // 4.
                    Id = 2,
                    Amount = 250000,
                    Status = OfferStatus.OfferMade,
                    DateActioned = DateTime.Today.AddDays(-5).AddHours(21),
                    Offerer = new UserModel { UserId = 6, FirstName = "Owen", LastName = "Reed" },
                    Property = new SimplePropertyModel
                    {
                        Id = 8,
                        Address = new SimpleAddressModel
                        {
                            Line1 = "12", Line2 = "Example Road", Town = "Birmingham", Postcode = "B00 0AA"
                        },
                        ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Owner = new UserModel { UserId = 4, FirstName = "Sam", LastName = "Carter" },
                        Status = PropertyStatus.Active,
                        LastActionCompleted = WorkflowStepType.UnderOffer,
                        AskingPrice = price,
                        Bedrooms = 3,
                        PropertyStyleText = "Detached House"
                    }
                },
                new PropertyOfferModel
                {
                    Id = 3,
                    Amount = 248000,
                    Status = OfferStatus.Declined,
                    DateActioned = DateTime.Today.AddDays(-5).AddHours(19),
                    Offerer = new UserModel { UserId = 6, FirstName = "Owen", LastName = "Reed" },
                    Property = new SimplePropertyModel
                    {
                        Id = 8,
                        Address = new SimpleAddressModel
                        {
                            Line1 = "12", Line2 = "Example Road", Town = "Birmingham", Postcode = "B00 0AA"
                        },
                        ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Owner = new UserModel { UserId = 4, FirstName = "Sam", LastName = "Carter" },
                        Status = PropertyStatus.Active,
                        AskingPrice = price,
                        Bedrooms = 3,
                        PropertyStyleText = "Detached House"
                    }
                },
                new PropertyOfferModel
                {
                    Id = 1,
                    Amount = 252000,
                    Status = OfferStatus.Acceptable,
                    DateActioned = DateTime.Today.AddDays(-5).AddHours(9),
                    Offerer = new UserModel { UserId = 5, FirstName = "Ivan", LastName = "Marsh" },
                    Property = new SimplePropertyModel
                    {
                        Id = 8,
                        Address = new SimpleAddressModel
                        {
                            Line1="12", Line2="Example Road", Town="Birmingham", Postcode = "B00 0AA"
                        },
                        ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Owner = new UserModel { UserId = 4, FirstName = "Sam", LastName = "Carter" },
                        Status = PropertyStatus.Active,
                        AskingPrice = 250000,
                        Bedrooms = 3,
                        PropertyStyleText = "Detached House"
                    }
                }
            };

            // TotalItemCount comes from model.Count, which is 3 here, so it always matches the
            // list. Page count, page number and page size stay fixed at 1, 1 and 20 whatever the
            // caller asked for.
            var response = new PropertyOfferResponseModel
            {
                Offers = model,
                PagingMetaData = new PagingMetadataResponseModel { PageCount = 1, PageNumber = 1, PageSize = 20, TotalItemCount = model.Count }
            };

            // Builds the 200 message through its constructor instead of an initializer; the
            // success status and request message are the same as in the other demo services.
            return await Task.FromResult(new ApiResponse<PropertyOfferResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, response, null));
        }

        /// <summary>
        /// All arguments are ignored. The single offer (id 4, 337000, 18:30 yesterday, made by user
        /// 4) matches the accepted history entries of offer 4 returned by
        /// BuyerNegotiationDemoService.GetOffer.
        /// </summary>
        public async Task<ApiResponse<PropertyOfferResponseModel>> GetOffersMade(string options, int pageIndex, int pageSize, string orderBy = "", bool ascending = true)
        {
            // Asking price for the listed property; the accepted 337000 offer is 2000 above it.
            const int price = 335000;
            var model = new List<PropertyOfferModel>
            {
                new PropertyOfferModel
                {
                    // The property was published 30 days before today and carries listing id
                    // "101". It is owned by user 1, who is the seller in
                    // BuyerNegotiationDemoService.
                    Id = 4,
                    Amount = 337000,
                    Status = OfferStatus.Accepted,
                    DateActioned = DateTime.Today.AddDays(-1).AddHours(18).AddMinutes(30),
                    Offerer = new UserModel{ UserId = 4, FirstName = "Sam", LastName = "Carter" },
                    Property = new SimplePropertyModel
                    {
                        Id = 8,
                        Address = new SimpleAddressModel
                        {
                            Line1 = "34", Line2 = "Sample Close", Town = "Solihull", Postcode = "B00 0BB"
                        },
                        ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage5.jpeg",
                        Owner = new UserModel { UserId = 1, FirstName = "Nora", LastName = "Vale" },
                        Status = PropertyStatus.Active,
                        LastActionCompleted = WorkflowStepType.UnderOffer,
                        PublishDate = DateTime.Today.AddDays(-30),
                        ListingId = "101",
                        AskingPrice = price,
                        Bedrooms = 4,
                        PropertyStyleText = "Detached House"
                    }
                }
            };

            // TotalItemCount evaluates to 1 from the one-item list, giving a single page of size
            // 20.
            var response = new PropertyOfferResponseModel
            {
                Offers = model,
                PagingMetaData = new PagingMetadataResponseModel { PageCount = 1, PageNumber = 1, PageSize = 20, TotalItemCount = model.Count }
            };

            return await Task.FromResult(new ApiResponse<PropertyOfferResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, response, null));
        }
    }
}
