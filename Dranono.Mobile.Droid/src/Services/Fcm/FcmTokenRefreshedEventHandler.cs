/*
 * Delegate type for handlers that take a source object and FcmTokenRefreshedEventArgs.
 */
namespace Dranono.Mobile.Droid.Services.Fcm
{
    public delegate void FcmTokenRefreshedEventHandler(object source, FcmTokenRefreshedEventArgs e);
}
