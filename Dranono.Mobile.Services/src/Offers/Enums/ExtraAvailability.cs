/*
 * Who an extra is offered to, numbered 1 to 3.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum ExtraAvailability
    {
        AllBuyers = 1,
        AlreadyViewed = 2,
        Tracking = 3
    }
}
