/*
 * Where the cash comes from: savings is 0 and a sale is 1.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum CashSource
    {
        Savings,
        Sale
    }
}
