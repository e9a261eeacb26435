/*
 * Tier of a search listing's advert; members take values 0 to 3 in order, so Standard is the
 * default.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public enum AdvertListingType
    {
        Standard,
        Featured,
        Premium,
        Advert
    }
}
