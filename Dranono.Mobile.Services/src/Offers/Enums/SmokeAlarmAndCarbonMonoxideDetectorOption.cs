/*
 * Supply the detectors or confirm they are already installed, with values 1 and 2.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum SmokeAlarmAndCarbonMonoxideDetectorOption
    {
        AuthoriseDranonoToSupply = 1,
        ConfirmAlreadyInstalled = 2
    }
}
