namespace Dranono.Mobile.Services.Property.Models.Domain
{
    /// <summary>
    /// Request states valued 0 to 3; SubmittedToNegotiator is an alias of Pending, so it also
    /// equals 0.
    /// </summary>
    public enum PriceChangeRequestStatus
    {
        Pending,
        Approved,
        Rejected,
        Cancelled,
        SubmittedToNegotiator = Pending
    }
}
