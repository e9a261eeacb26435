namespace Dranono.Mobile.Services.Offers.Enums
{
    /// <summary>
    /// Each value is the number of periods in a year; for example rent of 12,000 a year divided by
    /// Monthly (12) gives 1,000 per month.
    /// </summary>
    public enum RentFrequency
    {
        /// <summary>
        /// No period given, as when the rent is on request.
        /// </summary>
        Unset = 0,
        OnRequest = Unset,
        Yearly = 1,
        Quarterly = 4,
        Monthly = 12,
        Weekly = 52,
        Daily = 365
    }
}
