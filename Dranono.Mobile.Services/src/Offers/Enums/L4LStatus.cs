/*
 * Four statuses numbered implicitly, from Created at 0 through Rejected at 3.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum L4LStatus
    {
        Created,
        Submitted,
        Approved,
        Rejected
    }
}
