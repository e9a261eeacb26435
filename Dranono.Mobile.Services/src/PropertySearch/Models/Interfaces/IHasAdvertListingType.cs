/*
 * Lets code read or set the advert tier on any model that carries one, without knowing its
 * concrete type.
 */
using Dranono.Mobile.Services.PropertySearch.Enums;

namespace Dranono.Mobile.Services.PropertySearch.Models.Interfaces
{
    public interface IHasAdvertListingType
    {
        AdvertListingType AdvertListingType { get; set; }
    }
}
