/*
 * States of app configuration. Unknown comes first, so it is the default value.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum AppConfigStatus
    {
        Unknown,
        Local,
        UpdatedByRemote
    }
}
