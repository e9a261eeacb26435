using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.Property.Models.Interfaces
{
    /// <summary>
    /// Minimal property shape: listing id, location, price, postcode, and an Address that cannot be
    /// set through this interface.
    /// </summary>
    public interface IBasePropertyModel
    {
        string ListingId { get; set; }
        Coordinate Location { get; set; }
        decimal MarketPrice { get; set; }
        string Address { get; }
        string Postcode { get; set; }
    }
}
