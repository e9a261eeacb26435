/*
 * Represents one entry in a lettings offer's negotiation history as read from JSON, and derives
 * display values from its Status through OfferStatusConverter. The response text, colour and
 * landlord headline are recomputed on every read, so changing Status changes all three.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;
using System;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings
{
    public class LettingsOfferHistoryModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("status")]
        public OfferStatus Status { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("isPbConnected")]
        public bool IsPbConnected { get; set; }

        [JsonProperty("expertNegotiating")]
        public bool ExpertNegotiating { get; set; }

        [JsonProperty("dranoNoUserId")]
        public int DranoNoUserId { get; set; }

        [JsonProperty("breakClause")]
        public int? BreakClause { get; set; }

        /// <summary>
        /// Deposit is a whole-number int here, whereas LettingsOfferDetailModel holds it as a
        /// nullable decimal.
        /// </summary>
        [JsonProperty("deposit")]
        public int? Deposit { get; set; }

        [JsonProperty("moveInDate")]
        public DateTime? MoveInDate { get; set; }

        [JsonProperty("term")]
        public int? Term { get; set; }

        public string OfferResponse => OfferStatusConverter.OfferResponse(Status);
        public Color OfferStatusColour => OfferStatusConverter.OfferStatusColour(Status);

        /// <summary>
        /// Passes null for the tenancy status, so this headline depends on Status alone.
        /// </summary>
        public string OfferNegotiationHistoryLandlordHeadline => OfferStatusConverter.LandlordOfferNegotiationStatusHeadline(this.Status ,null);
    }
}
