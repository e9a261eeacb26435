using Dranono.Mobile.Services.Property.Models.Response;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    /// <summary>
    /// Declares a one-call v1 Refit client that lists properties, sending the caller's options
    /// string as a header.
    /// </summary>
    public interface IPropertyServiceV3
    {
        [Get("/v1/properties")]
        Task<ApiResponse<PropertiesResponseModel>> GetProperties([Header("PbRequestOptionsHeader")] string options);
    }
}
