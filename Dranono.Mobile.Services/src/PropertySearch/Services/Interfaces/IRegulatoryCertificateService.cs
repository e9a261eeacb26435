/*
 * Returns, as plain text, the URL of a property's regulatory certificate, looked up by property
 * id.
 */
using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.PropertySearch.Services.Interfaces
{
    public interface IRegulatoryCertificateService
    {
        [Get("/api/RegulatoryCertificateUrl/{propertyId}")]
        Task<ApiResponse<string>> GetRegulatoryCertificateUrl(int propertyId);
    }
}
