/*
 * Serves the property API contract from in-memory demo data instead of making HTTP calls. Every
 * method wraps its result in a Refit ApiResponse built around a locally created
 * HttpResponseMessage with an empty RequestMessage, so callers handle it like a real reply. Reads
 * return OK with content taken from PropertyDemoData or an empty string. The two price updates
 * return NoContent and change nothing.
 */
namespace Dranono.Mobile.Services.Property.Services.Demo
{
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Dranono.Mobile.Services.Offers;
    using Dranono.Mobile.Services.Property.Models.Domain;
    using Dranono.Mobile.Services.Property.Models.Request;
    using Dranono.Mobile.Services.Property.Models.Response;
    using Dranono.Mobile.Services.Property.Services.Demo.DemoData;
    using Dranono.Mobile.Services.Property.Services.Interfaces;
    using Refit;

    public class PropertyDemoService : IPropertyService
    {
        public async Task<ApiResponse<DashboardResponseModel>> GetProperties(string options)
        {
            // The demo dashboard list is copied into a new list, so callers that add or remove
            // items change only their own copy and not the shared demo list.
            DashboardResponseModel dashboard = new DashboardResponseModel
            {
                Properties = new List<DashboardPropertyResponseModel>(PropertyDemoData.DashboardProperties)
            };

            // Task.FromResult is already complete, so the await returns at once and the method
            // finishes synchronously. A null error argument marks the reply as successful.
            return await Task.FromResult(new ApiResponse<DashboardResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, dashboard, null));
        }

        public async Task<ApiResponse<PropertyResponseModel>> GetProperty([Header("PbRequestOptionsHeader")]string options, int propertyId)
        {
            // The propertyId is ignored, so every id gets the same shared PropertyDetails object.
            PropertyResponseModel property = PropertyDemoData.PropertyDetails;
            return await Task.FromResult(new ApiResponse<PropertyResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, property, null));
        }

        public async Task<ApiResponse<PropertyPreactiveResponseModel>> GetPreactivePropertyDetails([Header("PbRequestOptionsHeader")]string option, int propertyId)
        {
            // Find returns null when no demo entry has this id, so an unknown id still yields an
            // OK status with null content.
            PropertyPreactiveResponseModel preactive = PropertyDemoData.PreactivePropertyDetails.Find(p => p.Id == propertyId);
            return await Task.FromResult(new ApiResponse<PropertyPreactiveResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, preactive, null));
        }

        public async Task<ApiResponse<ActivePropertyResponseModel>> GetActivePropertyDetails([Header("PbRequestOptionsHeader")]string options, int propertyId)
        {
            ActivePropertyResponseModel active = PropertyDemoData.ActivePropertyDetails.Find(p => p.Id == propertyId);
            return await Task.FromResult(new ApiResponse<ActivePropertyResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, active, null));
        }

        public async Task<ApiResponse<SoldPropertyResponseModel>> GetSoldProperty(int propertyId)
        {
            // Choosing the sold record, and handling ids it does not know, is left to the demo
            // data class.
            SoldPropertyResponseModel sold = PropertyDemoData.GetSoldProperty(propertyId);
            return await Task.FromResult(new ApiResponse<SoldPropertyResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, sold, null));
        }

        public async Task<ApiResponse<string>> CanEditExtras(int propertyId)
        {
            // The reply is always OK with an empty string, whatever the id.
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<CanEditPriceModel>> CanEditPrice(int propertyId)
        {
            // Ids are treated as one-based positions, so id 1 reads element 0 and id 2 reads
            // element 1. An id of 0 or less, or one above the number of entries, throws an
            // out-of-range exception instead of returning a reply.
            var canEditPrice = PropertyDemoData.CanEditPriceModels[propertyId - 1];
            return await Task.FromResult(new ApiResponse<CanEditPriceModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, canEditPrice, null));
        }

        public async Task<ApiResponse<string>> UpdateMrketingPrice(ChangeMarketingPriceRequestModel request)
        {
            // The request is never read, so no demo price changes. The NoContent status stands in
            // for a successful update.
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<string>> UpdateRentalPrice(ChangeRentalPriceRequestModel request)
        {
            // As with the marketing price, the request is ignored and a NoContent reply is
            // returned.
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }
    }
}
