/*
 * Holds one side's terms in a lettings offer, since LettingsOfferDetailsModel uses it for both the
 * tenant's offer and the landlord's response. With no JsonProperty attributes, its JSON names
 * follow the property names under the serializer's settings, and nullable terms stay null when not
 * given.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;
using System;
using Dranono.Mobile.Services.Common;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings
{
    public class LettingsOfferDetailModel
    {
        public int OfferHistoryId { get; set; }

        public decimal Amount { get; set; }

        public decimal? Deposit { get; set; }

        public int? Term { get; set; }

        public int? BreakClause { get; set; }

        public DateTime? MoveInDate { get; set; }

        public DateTime UpdatedDate { get; set; }

        public OfferStatus Status { get; set; }

        public string Comment { get; set; }

        public bool IsPbConnected { get; set; }
    }
}
