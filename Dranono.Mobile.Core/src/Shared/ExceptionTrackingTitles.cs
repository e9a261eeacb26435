namespace Dranono.Mobile.Shared
{
    /// <summary>
    /// Names of the steps that tracked exceptions are filed under.
    /// </summary>
    public static class ExceptionTrackingTitles
    {
        public const string Initialize = nameof(Initialize);
        public const string LeaveFeedBackDeclined = nameof(LeaveFeedBackDeclined);
        public const string MakeAnOffer = nameof(MakeAnOffer);
        public const string GetOffer = nameof(GetOffer);
        public const string ArrangeAnotherViewing = nameof(ArrangeAnotherViewing);
        public const string SetPropertyData = nameof(SetPropertyData);
    }
}
