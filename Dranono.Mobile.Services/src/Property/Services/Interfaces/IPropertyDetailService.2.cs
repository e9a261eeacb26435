using Dranono.Mobile.Services.Property.Models.Response;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    /// <summary>
    /// Declares the Refit client that fetches a property listing's detail and attributes by id,
    /// without the options header.
    /// </summary>
    public interface IPropertyDetailService
    {
        [Get("/api/Propertylisting/{propertyId}")]
        Task<ApiResponse<SearchPropertyDetailResponseModel>> GetPropertyDetail(int propertyId);

        [Get("/api/PropertyAttributes/{propertyId}")]
        Task<ApiResponse<DescriptionViewModel>> GetPropertyAttributes(int propertyId);
    }
}
