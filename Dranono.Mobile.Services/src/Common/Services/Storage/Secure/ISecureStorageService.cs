/*
 * Async string store by key; removing one entry and removing all each report success as a bool.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Services.Storage.Secure
{
    public interface ISecureStorageService
    {
        Task<bool> StoreString(string key, string value);
        Task<string> FetchString(string key);
        Task<bool> RemoveString(string key);
        Task<bool> RemoveAll();
    }
}
