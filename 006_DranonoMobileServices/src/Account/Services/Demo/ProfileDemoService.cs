using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Exceptions;
using Refit;

namespace Dranono.Mobile.Services.Account.Services.Demo
{
    /// <summary>
    /// Demo implementation of the profile service. Reads and updates succeed, and the other actions
    /// throw DemoModeNotSupportedException.
    /// </summary>
    public class ProfileDemoService : IProfileService
    {
        public async Task<ApiResponse<CustomerProfileResponseModel>> GetCustomerProfile()
        {
            // Returns the shared DemoData.CustomerProfile instance.
            var profile = DemoData.CustomerProfile;
            return await Task.FromResult(new ApiResponse<CustomerProfileResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, profile, null));
        }

        /// <summary>
        /// The update is ignored, so later GetCustomerProfile calls return the profile unchanged.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateCustomerProfile(UpdateCustomerProfileRequestModel request)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        /// <summary>
        /// Throws directly instead of returning a faulted task, so the exception is raised at the
        /// call itself.
        /// </summary>
        public Task<ApiResponse<string>> SendPasswordReset([Header("PbRequestOptionsHeader")]string options, PasswordResetRequestModel request)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<CustomerProfileResponseModel.HomeAddressResponseModel>> GetHomeAddress()
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<string>> RequestAccountDeletion(RequestDeletionInputModel request)
        {
            throw new DemoModeNotSupportedException();
        }
    }
}
