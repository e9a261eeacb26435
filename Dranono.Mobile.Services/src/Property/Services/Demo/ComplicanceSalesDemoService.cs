/*
 * Supplies fixed answers for the compliance-sales service interface without any network call. Each
 * of the three checks wraps false in a 200 OK Refit response, whatever options or property id it
 * is given, so callers always see a successful check whose result is false.
 */
namespace Dranono.Mobile.Services.Property.Services.Demo
{
    using Property.Services.Interfaces;
    using System.Threading.Tasks;
    using Refit;
    using System.Net.Http;
    using System.Net;

    public class ComplicanceSalesDemoService : IComplianceSalesService
    {

        public async Task<ApiResponse<bool>> GetCustomerDetailsConfirmationRequired(string options, int propertyId)
        {
            // Task.FromResult is already complete, so the await returns at once. The request
            // message is attached to the fake response so it carries a request like a network
            // response would.
            return await Task.FromResult(new ApiResponse<bool>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, false, null));
        }

        public async Task<ApiResponse<bool>> GetPropertyComplianceRecordExists(string options, int propertyId)
        {
            return await Task.FromResult(new ApiResponse<bool>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, false, null));
        }

        public async Task<ApiResponse<bool>> GetPropertyRegionCheckResult(string options, int propertyId)
        {
            return await Task.FromResult(new ApiResponse<bool>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, false, null));
        }
    }
}
