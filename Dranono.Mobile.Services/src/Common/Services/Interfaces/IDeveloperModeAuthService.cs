/*
 * Asynchronously checks a username and password pair for developer mode access.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IDeveloperModeAuthService
    {
        Task<bool> IsValidDeveloperPassword(string username, string password);
    }
}
