/*
 * Represents one offer on a property as deserialized from JSON, with its amount, status, offerer,
 * property and the previous history entry. Display properties format the amount, the action date
 * and a summary sentence. The summary's wording depends on whether the logged-in user owns the
 * property. After deserialization, InitPreviousOfferHistory must be called so the history entry
 * can reach this offer through its Parent.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Extensions;
using Dranono.Mobile.Services.Property.Models.Domain;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class PropertyOfferModel
    {
        [JsonProperty("id")] public int Id { get; set; }

        [JsonProperty("amount")] public decimal Amount { get; set; }

        [JsonProperty("status")] public OfferStatus Status { get; set; }

        [JsonProperty("tenancyStatus")] public OfferTenancyStatus? TenancyStatus { get; set; }

        /// <summary>
        /// Nullable, and both formatted date properties return an empty string when it is absent.
        /// </summary>
        [JsonProperty("dateActioned")] public DateTime? DateActioned { get; set; }

        [JsonProperty("offerer")] public UserModel Offerer { get; set; }

        [JsonProperty("property")] public SimplePropertyModel Property { get; set; }

        /// <summary>
        /// Its Parent is not in the JSON and is set by InitPreviousOfferHistory.
        /// </summary>
        [JsonProperty("previousOfferHistory")] public OfferHistoryModel PreviousOfferHistory { get; set; }

        public string FormattedAmount
        {
            get
            {
                var priceFormatter = IoC.Container.Get<IPriceFormatter>();

                // Property is dereferenced without a null check. For lettings an OnRequest
                // frequency is formatted as Monthly.
                if (Property.IsToLet)
                {
                    var rentFrequency = Property.RentFrequency == RentFrequency.OnRequest
                        ? RentFrequency.Monthly
                        : Property.RentFrequency;
                    return priceFormatter.From(Amount, rentFrequency);
                }

                return priceFormatter.From(Amount);
            }
        }

        public string OfferSummary => GetOfferSummary();

        public string FormattedActionDateTime
        {
            get
            {
                if (!DateActioned.HasValue) return string.Empty;
                return IoC.Container.Get<IDateFormatter>().ToString(DateActioned.Value, DateTimeFormat.TimeStamp);
            }
        }

        public string FormattedActionDate
        {
            get
            {
                if (!DateActioned.HasValue) return string.Empty;
                // Same source date as FormattedActionDateTime, formatted with the ShortDate format
                // instead of TimeStamp.
                return IoC.Container.Get<IDateFormatter>().ToString(DateActioned.Value, DateTimeFormat.ShortDate);
            }
        }

        public bool IsHistoryCounterOffer => Status.Equals(OfferStatus.CounterOfferMade);

        /// <summary>
        /// Gives false when Property or Owner is null, because the right side becomes a null int?.
        /// </summary>
        public bool IsOwnProperty =>
            AuthenticationHelper.LoggedInUser.Id == Property?.Owner?.UserId;


        /// <summary>
        /// A null PreviousOfferHistory is skipped. Calling it again just reassigns the same Parent.
        /// </summary>
        public void InitPreviousOfferHistory()
        {
            if (PreviousOfferHistory != null) PreviousOfferHistory.Parent = this;
        }

        private string GetOfferSummary()
        {
            // A non-owner's summary names only the owner. An owner's summary names the offerer and
            // the negotiation expert, unlike OfferHistoryModel, which passes both names either
            // way.
            if (!IsOwnProperty)
                return Status.ToOfferSummary(Property?.Owner?.FullName, null, false, null);

            return Status.ToOfferSummary(null, Offerer?.FullName, true, Property?.NegotiationExpert?.FullName);
        }
    }
}
