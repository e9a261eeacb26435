/*
 * Category for the v1 viewing list; the value is written into that call's route path.
 */
namespace Dranono.Mobile.Services.Viewings.Enums
{
    public enum ViewingsCategory
    {
        Awaiting,
        Arranged,
        Historical
    }

}
