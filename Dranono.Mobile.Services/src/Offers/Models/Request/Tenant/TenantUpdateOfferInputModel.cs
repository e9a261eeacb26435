/*
 * Carries the same deposit, amount, term, break clause and move-in date fields as
 * LandlordCounterOfferInputModel, on top of the inherited BaseNegotiationRequestModel fields.
 */
using Newtonsoft.Json;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Request.Tenant
{
    public class TenantUpdateOfferInputModel : BaseNegotiationRequestModel
    {
        [JsonProperty("deposit")]
        public int Deposit { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("term")]
        public int Term { get; set; }

        [JsonProperty("breakClause")]
        public int BreakClause { get; set; }

        [JsonProperty("moveInDate")]
        public DateTime MoveInDate { get; set; }
    }
}
