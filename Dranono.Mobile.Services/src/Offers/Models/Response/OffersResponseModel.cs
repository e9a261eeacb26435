/*
 * Sorts offer rows into four collections: awaiting action, awaiting response, accepted history and
 * rejected history. OfferItemResponseModel is the row type for all four.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class OffersResponseModel
    {
        public ICollection<OfferItemResponseModel> OffersAwaitingAction { get; set; }
        public ICollection<OfferItemResponseModel> OffersAwaitingResponse { get; set; }
        public ICollection<OfferItemResponseModel> OffersHistoryAccepted { get; set; }
        public ICollection<OfferItemResponseModel> OffersHistoryRejected { get; set; }
    }
}
