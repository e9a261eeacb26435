/*
 * Stands in for IOfferService by returning offer lists from the static OfferDemoData collections.
 * Each response is wrapped as an HTTP 200 Refit ApiResponse. The parameterless GetOffers returns
 * four empty lists, and GetOffers(propertyId) filters each of the four collections down to one
 * property. The four paged methods each call SellerNegotiationDemoData.Init with a status and a
 * number before returning a whole OfferDemoData model, ignoring their paging and ordering
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Demo.DemoData;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Demo
{
    public class OfferDemoService : IOfferService
    {

        /// <summary>
        /// Returns four empty but non-null lists, so callers can enumerate or count each group
        /// without null checks.
        /// </summary>
        public async Task<ApiResponse<OffersResponseModel>> GetOffers()
        {
            var demoModel = new OffersResponseModel
            {
                OffersAwaitingAction = new List<OfferItemResponseModel>(),
                OffersAwaitingResponse = new List<OfferItemResponseModel>(),
                OffersHistoryAccepted = new List<OfferItemResponseModel>(),
                OffersHistoryRejected = new List<OfferItemResponseModel>()
            };

            return await Task.FromResult(new ApiResponse<OffersResponseModel>(new HttpResponseMessage
            {
                RequestMessage = new HttpRequestMessage(),
                StatusCode = HttpStatusCode.OK
            }, demoModel, null));
        }
        
        /// <summary>
        /// Each group is filtered on PropertyId and copied with ToList. A property with no demo
        /// offers, such as an unknown id, yields four empty lists rather than null. The new lists
        /// still hold the same item objects as OfferDemoData.
        /// </summary>
        public async Task<ApiResponse<OffersResponseModel>> GetOffers(int propertyId)
        {
            var demoModel = new OffersResponseModel
            {
                OffersAwaitingAction = OfferDemoData.OffersAwaitingActionResponseModel.OfferItems.Where(x=>x.PropertyId == propertyId).ToList(),
                OffersAwaitingResponse = OfferDemoData.OffersAwaitingResponseModel.OfferItems.Where(x=>x.PropertyId == propertyId).ToList(),
                OffersHistoryAccepted = OfferDemoData.OffersAcceptedResponseModel.OfferItems.Where(x=>x.PropertyId == propertyId).ToList(),
                OffersHistoryRejected = OfferDemoData.OffersDeclinedResponseModel.OfferItems.Where(x=>x.PropertyId == propertyId).ToList()
            };

            return await Task.FromResult(new ApiResponse<OffersResponseModel>(new HttpResponseMessage
            {
                RequestMessage = new HttpRequestMessage(),
                StatusCode = HttpStatusCode.OK
            }, demoModel, null));
        }

        /// <summary>
        /// The page number, page size, order and direction are ignored; the whole accepted model is
        /// returned with whatever paging data it already carries.
        /// </summary>
        public async Task<ApiResponse<OfferPagingResponseModel>> GetOffersAcceptedResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "")
        {
            // Init runs before the response is built, so every request for this list passes
            // Accepted and 1 to the seller negotiation demo data.
            SellerNegotiationDemoData.Init(OfferStatus.Accepted, 1);
            return await Task.FromResult(new ApiResponse<OfferPagingResponseModel>(new HttpResponseMessage
            {
                RequestMessage = new HttpRequestMessage(),
                StatusCode = HttpStatusCode.OK
            }, OfferDemoData.OffersAcceptedResponseModel, null));
        }

        public async Task<ApiResponse<OfferPagingResponseModel>> GetOffersActionResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "")
        {
            // Uses OfferMade like the awaiting-response list but with 2 instead of 1, which is the
            // only difference between the two Init calls.
            SellerNegotiationDemoData.Init(OfferStatus.OfferMade, 2);
            return await Task.FromResult(new ApiResponse<OfferPagingResponseModel>(new HttpResponseMessage
            {
                RequestMessage = new HttpRequestMessage(),
                StatusCode = HttpStatusCode.OK
            }, OfferDemoData.OffersAwaitingActionResponseModel, null));
        }

        public async Task<ApiResponse<OfferPagingResponseModel>> GetOffersAwaitingResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "")
        {
            // Passes OfferMade and 1, then returns the awaiting-response model unchanged
            // regardless of the paging arguments.
            SellerNegotiationDemoData.Init(OfferStatus.OfferMade, 1);
            return await Task.FromResult(new ApiResponse<OfferPagingResponseModel>(new HttpResponseMessage
            {
                RequestMessage = new HttpRequestMessage(),
                StatusCode = HttpStatusCode.OK
            }, OfferDemoData.OffersAwaitingResponseModel, null));
        }

        public async Task<ApiResponse<OfferPagingResponseModel>> GetOffersDeclinedResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "")
        {
            // Passes Declined and 1 before returning the declined model; as in the other paged
            // methods, the arguments have no effect.
            SellerNegotiationDemoData.Init(OfferStatus.Declined, 1);
            return await Task.FromResult(new ApiResponse<OfferPagingResponseModel>(new HttpResponseMessage
            {
                RequestMessage = new HttpRequestMessage(),
                StatusCode = HttpStatusCode.OK
            }, OfferDemoData.OffersDeclinedResponseModel, null));
        }
    }
}
