/*
 * Cancellation reasons; NotSpecified is 0 and so the default.
 */
namespace ELDALIA.Viewing.Contract.Enums
{
    public enum EnumCancellationReasonV1
    {
        NotSpecified,
        OfferAccepted
    }
}
