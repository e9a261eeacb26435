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
        ToLet = 1
    }
}
