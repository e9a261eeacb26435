namespace Dranono.Mobile.Shared
{
    public static class MessageConstants
    {
        public const string LoadingMessage = "Loading...";

        public static class WorkingOfflineMessage
        {
            public const string WorkingOffline = "You are working offline. Please check your connection and try again.";
        }
    }
}
