namespace Dranono.Mobile.Services.Common.Http.Options
{
    public enum HttpRequestTaskType
    {
        /// <summary>
        /// UserInitialised is 0 and so is the default.
        /// </summary>
        UserInitialised,
        Background
    }
}
