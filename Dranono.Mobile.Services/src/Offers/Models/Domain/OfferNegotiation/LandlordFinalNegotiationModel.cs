/*
 * Holds a landlord's final negotiation state: an optional move-in date and application status, a
 * tenancy status and a referencing-paid flag.
 */
using Dranono.Mobile.Services.Offers.Enums;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class LandlordFinalNegotiationModel
    {
        public DateTime? MoveInDate { get; set; }

        public L4LStatus? ApplicationStatus { get; set; }

        public OfferTenancyStatus TenancyStatus { get; set; }

        public bool IsReferencingPaid { get; set; }

    }
}
