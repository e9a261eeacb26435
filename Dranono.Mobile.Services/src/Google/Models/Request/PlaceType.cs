/*
 * Place kinds a places request can filter by, starting at All.
 */
namespace Dranono.Mobile.Services.Google.Models.Request
{
    public enum PlaceType {
        All,
        Geocode,
        Address,
        Establishment,
        Regions,
        Cities
    }
}
