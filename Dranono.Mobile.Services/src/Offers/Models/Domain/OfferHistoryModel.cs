/*
 * Holds one entry from an offer's history as deserialized from JSON, and builds display text from
 * it. The amount, summary and ownership properties read the owning PropertyOfferModel through
 * Parent. Parent has no JSON key, so it must be assigned first, as
 * PropertyOfferModel.InitPreviousOfferHistory does. Until then, reading them dereferences a null
 * Parent and throws. Formatters are fetched from the IoC container on every read.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Extensions;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class OfferHistoryModel
    {
        [JsonProperty("id")] public int Id { get; set; }

        [JsonProperty("status")] public OfferStatus Status { get; set; }

        [JsonProperty("dateActioned")] public DateTime DateActioned { get; set; }

        [JsonProperty("amount")] public decimal Amount { get; set; }

        [JsonProperty("updatedByUser")] public UserModel UpdatedByUser { get; set; }

        [JsonProperty("isExpertNegotiating")] public bool IsExpertNegotiating { get; set; }

        /// <summary>
        /// Back-reference to the owning offer. It has no JsonProperty attribute and stays null
        /// until set in code.
        /// </summary>
        public PropertyOfferModel Parent { get; set; }

        public string FormattedAmount
        {
            get
            {
                var priceFormatter = IoC.Container.Get<IPriceFormatter>();

                // For lettings an OnRequest frequency is formatted as Monthly, so an OnRequest
                // rent of 950 is shown as a monthly price. Sales use the overload that takes only
                // the amount.
                if (Parent.Property.IsToLet)
                {
                    var rentFrequency = Parent.Property.RentFrequency == RentFrequency.OnRequest
                        ? RentFrequency.Monthly
                        : Parent.Property.RentFrequency;
                    return priceFormatter.From(Amount, rentFrequency);
                }

                return priceFormatter.From(Amount);
            }
        }

        public string FormattedActionDateTime => IoC.Container.Get<IDateFormatter>()
                                                    .ToString(DateActioned, DateTimeFormat.TimeStamp);


        public string OfferSummary => GetOfferSummary();
        /// <summary>
        /// If Property or Owner is null, the right side is a null int?, so the comparison gives
        /// false rather than throwing.
        /// </summary>
        public bool IsOwnProperty => AuthenticationHelper.LoggedInUser.Id == Parent.Property?.Owner?.UserId;

        private string GetOfferSummary()
        {
            // Both branches pass the owner and offerer names. Only the owner's view also sets the
            // flag and passes the negotiation expert's name.
            if (!IsOwnProperty) return Status.ToOfferSummary(Parent.Property?.Owner?.FullName, Parent.Offerer?.FullName, false, null);

            return Status.ToOfferSummary(Parent.Property?.Owner?.FullName, Parent.Offerer?.FullName, true, Parent.Property?.NegotiationExpert?.FullName);
        }
    }
}
