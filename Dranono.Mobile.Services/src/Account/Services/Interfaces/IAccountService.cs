/*
 * Refit client that posts the deletion request to the account API and returns the response text
 * wrapped with its HTTP status.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Models.Request;
using Refit;

namespace Dranono.Mobile.Services.Account.Services.Interfaces
{
    public interface IAccountService
    {
        [Post("/account-api/v1/user/requestaccountdeletion")]
        Task<ApiResponse<string>> RequestAccountDeletion(RequestDeletionInputModel request);
    }
}
