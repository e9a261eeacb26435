/*
 * One entry in an offer's history: who acted and when, the status and amount recorded at that
 * step, a comment, the acting user's full name, and several per-entry flags.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class OfferHistoryResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        [JsonProperty("dranoNoUserId")]
        public int DranoNoUserId { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Non-nullable enum, so a missing key gives the enum's zero value.
        /// </summary>
        [JsonProperty("status")]
        public OfferStatus Status { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("isPbConnected")]
        public bool IsPbConnected { get; set; }

        /// <summary>
        /// These are plain bools, so any flag missing from the JSON reads as false.
        /// </summary>
        [JsonProperty("expertNegotiating")]
        public bool ExpertNegotiating { get; set; }

        [JsonProperty("canOffereeNegotiate")]
        public bool CanOffereeNegotiate { get; set; }

        [JsonProperty("actionedByCurrentUser")]
        public bool ActionedByCurrentUser { get; set; }

        [JsonProperty("currentUserIsExpert")]
        public bool CurrentUserIsExpert { get; set; }

        [JsonProperty("actionedUserFullName")]
        public string ActionedUserFullName { get; set; }
    }
}
