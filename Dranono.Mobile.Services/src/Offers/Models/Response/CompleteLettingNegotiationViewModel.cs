/*
 * Letting negotiation state: property, offer and history ids, referencing data, a move-in date
 * with landlord and tenant agreement flags, the offer status and landlord names. None of its
 * properties have JsonProperty attributes, so their JSON names follow serializer defaults. The two
 * agreement flags can be null as well as true or false.
 */
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Extensions;
using Dranono.Mobile.Services.Offers.Models.Response;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class CompleteLettingNegotiationViewModel
    {
        public int PropertyId { get; set; }
        public int OfferId { get; set; }
        public int OfferHistoryId { get; set; }

        public Legal4LandlordsDataResponseModel ReferencingData { get; set; }

        public DateTime MoveInDate { get; set; }
        public bool? LandlordAgreedMoveInDate { get; set; }
        public bool? TenantAgreedMoveInDate { get; set; }
        public OfferStatus OfferStatus { get; set; }
        public List<string> Landlords { get; set; }
    }
}
