/*
 * Booking flows are explicitly numbered 1 to 9. Zero, the default, names no flow.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum BookingProcess
    {
        SellerBookValuation =1,
        BuyerBookViewing = 2,
        CallCentreBookValuation = 3,
        CallCentreBookViewing = 4,
        SellerRearrange = 5,
        BuyerRearrange = 6,
        LpeRearrange = 7,
        LpeBookViewing = 8,
        BuyingAgentBookViewing = 9
    }
}
