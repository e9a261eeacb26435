/*
 * Pairs a letting offer summary with the letting negotiation state; either part stays null if it
 * is never assigned.
 */
namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class LettingOfferFinalNegotiationResponseModel
    {
        public LettingOfferSummaryResponseModel LettingOfferSummaryViewModel { get; set; }
        public CompleteLettingNegotiationViewModel CompleteLettingNegotiationViewModel { get; set; }
    }
}
