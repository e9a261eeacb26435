/*
 * Refit contract for the customer profile. It fetches the profile or only its home address, posts
 * profile updates, and asks for a password reset email.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Account.Services.Interfaces
{
    /// <summary>
    /// Only SendPasswordReset carries the PbRequestOptionsHeader options. GetHomeAddress returns
    /// the address model that is nested inside CustomerProfileResponseModel.
    /// </summary>
    public interface IProfileService
    {
        // GET api/Customer/GetProfile
        [Get("/api/Customer/GetProfile")]
        Task<ApiResponse<CustomerProfileResponseModel>> GetCustomerProfile();
         
        // POST api/Customer/UpdateProfile
        [Post("/api/Customer/UpdateProfile")]
        Task<ApiResponse<string>> UpdateCustomerProfile(UpdateCustomerProfileRequestModel request);
         
        // POST v1/user/SendPasswordReset
        [Post("/v1/user/SendPasswordReset")]
        Task<ApiResponse<string>> SendPasswordReset([Header("PbRequestOptionsHeader")] string options,PasswordResetRequestModel request);


        // GET api/Customer/GetHomeAddress
        [Get("/api/Customer/GetHomeAddress")]
        Task<ApiResponse<CustomerProfileResponseModel.HomeAddressResponseModel>> GetHomeAddress();

    }
}
