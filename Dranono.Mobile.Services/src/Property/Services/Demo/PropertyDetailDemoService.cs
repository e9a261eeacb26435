/*
 * Serves property details in demo mode from PropertyDetailDemoData instead of the network,
 * wrapping each result in a Refit ApiResponse with a 200 status so callers can handle it like a
 * real reply.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Demo.DemoData;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Demo
{
    public class PropertyDetailDemoService : IPropertyDetailService
    {
        public async Task<ApiResponse<SearchPropertyDetailResponseModel>> GetPropertyDetail(int propertyId)
        {
            // A short pause, so the detail call takes some time, unlike the attributes call.
            await Task.Delay(100);
            var propertyDetail = PropertyDetailDemoData.GetPropertyDetail(propertyId);
            // Content is null when the id has no demo entry, and the status is still OK.
            return await Task.FromResult(new ApiResponse<SearchPropertyDetailResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, propertyDetail, null));
        }

        public async Task<ApiResponse<DescriptionViewModel>> GetPropertyAttributes(int propertyId)
        {
            // propertyId is ignored; every id gets the same shared description object.
            var propertyAttributes = PropertyDetailDemoData.PropertyDescription;
            return await Task.FromResult(new ApiResponse<DescriptionViewModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, propertyAttributes, null));
        }
    }
}
