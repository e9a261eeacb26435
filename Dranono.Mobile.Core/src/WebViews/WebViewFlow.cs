/*
 * Lists six web view flows; BookValuation has the value 0 and is the default.
 */
namespace Dranono.Mobile.Core.WebViews
{
    public enum WebViewFlow
    {
        BookValuation,
        MakeOffer,
        ManageOffer,
        OfferNegotiation,
        PreActiveProperties,
        InstructUs
    }
}
