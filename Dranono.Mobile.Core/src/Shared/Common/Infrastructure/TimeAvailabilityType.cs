namespace Dranono.Mobile.Shared.Common.Infrastructure
{
    /// <summary>
    /// How a diary time slot is priced.
    /// </summary>
    public enum TimeAvailabilityType
    {
        Standard,
        Premium,
        Cheap
    }
}
