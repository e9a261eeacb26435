/*
 * Adds deposit, term, break clause and move-in date to the base negotiation fields. These four
 * have no JsonProperty attribute, so their JSON names follow the serializer's default naming.
 */
using System;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class BaseNegotiationUpdateRequestModel : BaseNegotiationRequestModel
    {
        public int Deposit { get; set; }

        public int Term { get; set; }

        public int BreakClause { get; set; }

        /// <summary>
        /// If this is never assigned, it holds DateTime.MinValue.
        /// </summary>
        public DateTime MoveInDate { get; set; }
    }
}
