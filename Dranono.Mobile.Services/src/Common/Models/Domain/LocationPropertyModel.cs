/*
 * Ties a listing identifier and list price to the coordinate where that listing sits.
 */
namespace Dranono.Mobile.Services.Common.Models.Domain
{
    public class LocationPropertyModel
    {
        public string ListingId { get; set; }
        public decimal ListPrice { get; set; }
        public Coordinate Location { get; set; }
    }
}
