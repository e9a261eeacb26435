/*
 * Three inventory and check-in choices, numbered 1 to 3.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum InventoriesCheckInOption
    {
        AuthoriseDranonoToArrange = 1,
        LandlordWillProvideInventory = 2,
        LandlordWillProvideInventoryAndCheckIn = 3
    }
}
