/*
 * Counter-offer request body adding deposit, amount, term, break clause and move-in date to the
 * inherited BaseNegotiationRequestModel fields. Deposit is a whole int while Amount is a decimal.
 */
using Newtonsoft.Json;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Request.Landlord
{
    public class LandlordCounterOfferInputModel : BaseNegotiationRequestModel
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
