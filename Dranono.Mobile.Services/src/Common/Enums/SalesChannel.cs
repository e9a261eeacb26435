namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// Represents the channel/type of sale for a property.
    /// </summary>
    public enum SalesChannel
    {
        /// <summary>
        /// The property is available for sale
        /// </summary>
        ForSale = 0,

        /// <summary>
        /// The property is available to rent
        /// </summary>
        ToLet = 1,

        /// <summary>
        /// Channel names sent with tracked events, each written by its own name
        /// </summary>
        Sales = 2,
        Lettings = 3,
        Rentals = 4,
        SaleOffer = 5,
        LettingOffer = 6,
        InfoDrive = 7,
        Outbound = 8
    }
}
