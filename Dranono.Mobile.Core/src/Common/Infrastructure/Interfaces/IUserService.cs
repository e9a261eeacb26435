/*
 * Exposes the logged-in user and login lifecycle: checking for a cached login, trying it, and
 * logging out, with each async call returning a bool.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Core.Common.Infrastructure.Interfaces
{
    public interface IUserService
    {
        bool IsCachedLoginPresent();
        LoggedInUserModel UserModel { get; }
        Task<bool> TryCachedLogin();
        Task<bool> Logout();
    }
}
