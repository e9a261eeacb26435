/*
 * Asynchronously returns a string-keyed dictionary of stored property values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IFormsPropertyStoreService
    {
        Task<IDictionary<string, object>> GetProperties();
    }
}
