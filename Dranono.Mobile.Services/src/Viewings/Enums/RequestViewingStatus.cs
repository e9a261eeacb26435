/*
 * Status filter for the v2 viewing list; its value is written into the viewingStatus query
 * parameter.
 */
namespace Dranono.Mobile.Services.Viewings.Enums
{
    public enum RequestViewingStatus
    {
        IsConfirmed = 0,
        IsHistoric = 1,
        RequiresAction = 2
    }
}
