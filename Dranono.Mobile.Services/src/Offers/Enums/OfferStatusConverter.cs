/*
 * Maps an OfferStatus to the text and colour shown for offers, with separate wording for sellers,
 * buyers, tenants and landlords and for summaries, status lines, headlines and response messages.
 * Each method is an independent switch over the status, so a status a method does not list falls
 * to its default: "Unknown offer status" in most methods, null in OfferResponse and an empty
 * string in SellerResponse. Several methods refine the Acceptable case further using the tenancy
 * referencing stage, a Scottish-property flag or values read from ISiteConfig. The landlord status
 * wording builds its subject through GetPreText. The colour lookup reads named resources from the
 * running Xamarin.Forms application.
 */
using Dranono.Mobile.Services.SiteConfig;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Offers.Enums
{
    public static class OfferStatusConverter
    {
        /// <summary>
        /// isSeller picks between a message that names the buyer and a fixed message for the
        /// buyer's own view. For example, OfferMade with buyerName "B" and isSeller true gives "New
        /// offer from B". A null buyerName interpolates as empty text, giving "New offer from ".
        /// </summary>
        public static string OfferSummary(this OfferStatus status, string buyerName, bool isSeller)
        {
            switch (status)
            {
                // Acceptable and Accepted produce identical text on both sides, so this summary
                // cannot tell a provisional acceptance from a formal one.
                case OfferStatus.Acceptable:
                    return isSeller ? $"Offer accepted from {buyerName}" : "Your offer has been accepted";
                case OfferStatus.CounterOfferMade:
                    return isSeller ? $"Counter offer made to {buyerName}" : "A counter offer has been made";
                case OfferStatus.OfferMade:
                    return isSeller ? $"New offer from {buyerName}" : "You have made an offer";
                case OfferStatus.OfferUpdated:
                    return isSeller ? $"Updated offer from {buyerName}" : "You have updated your offer";
                case OfferStatus.Accepted:
                    return isSeller ? $"Offer accepted from {buyerName}" : "Your offer has been accepted";
                case OfferStatus.Aborted:
                    return isSeller ? "Offer aborted" : "Your offer was aborted";
                case OfferStatus.Declined:
                    return isSeller ? $"Declined offer from {buyerName}" : "Your offer was declined";
                // All three withdrawal statuses share one message, so the summary does not say
                // which party withdrew.
                case OfferStatus.WithdrawOffer:
                case OfferStatus.WithdrawAcceptance:
                case OfferStatus.WithdrawCounterOffer:
                    return isSeller ? $"Ended negotiations with {buyerName}" : "Negotiations have ended";
                // The renegotiation statuses ignore isSeller and buyerName and return the same
                // text to both sides. The expert statuses are not listed and fall to the default.
                case OfferStatus.RenegotiationOfferMade:
                    return "Renegotiation - Offer made";
                case OfferStatus.RenegotiationCounterOfferMade:
                    return "Renegotiation - Counter-offer made";
                case OfferStatus.RenegotiationOfferWithdrawn:
                    return "Renegotiation - Offer withdrawn";
                case OfferStatus.RenegotiationCounterOfferWithdrawn:
                    return "Renegotiation - Counter-offer withdrawn";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// The output depends only on status. A counter-offer is shown to the buyer as a decline
        /// that is open to negotiation, and the renegotiation statuses fall to the default.
        /// </summary>
        public static string BuyerOfferNegotiationStatus(this OfferStatus status, ISiteConfig siteConfig = null)
        {
            switch (status)
            {
                case OfferStatus.OfferMade:
                    return "Offer made";
                case OfferStatus.Acceptable:
                    return "The offer will only be formally accepted when both parties' lawyer details have been entered.";
                case OfferStatus.Accepted:
                    return "The offer has been formally accepted by both parties";
                case OfferStatus.Declined:
                    return "Declined";
                case OfferStatus.CounterOfferMade:
                    return "Declined - open to negotiation";
                case OfferStatus.WithdrawOffer:
                    return "Buyer withdrew offer";
                case OfferStatus.Aborted:
                    return "Offer aborted";
                case OfferStatus.OfferUpdated:
                    return "Offer updated";
                case OfferStatus.WithdrawAcceptance:
                    return "Seller withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return "Counter offer withdrawn";
                case OfferStatus.ExpertNegotiating:
                    return "Expert negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Expert not negotiating";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// Only Acceptable depends on the extra arguments. Every other status maps to a fixed
        /// second-person message.
        /// </summary>
        public static string TenantOfferNegotiationStatus(
            this OfferStatus status, 
            OfferTenancyStatus? tenancyStatus, 
            bool isForScottishProperty = false)
        {
            switch (status)
            {
                case OfferStatus.OfferMade:
                    return $"You made an offer";
                case OfferStatus.Acceptable:
                    // The Scottish flag is checked before the tenancy stage, so a Scottish
                    // property always gets the reference-application text, whatever tenancyStatus
                    // holds.
                    if (isForScottishProperty)
                    {
                        return "Your offer will only be formally accepted when your reference application has been submitted and processed";
                    }

                    const string defaultAcceptableStatusMessage =
                        "Your offer will only be formally accepted when your holding deposit and / or application has been processed";
                    // InitialReferencing and ReferencingInProgress return the same text as the
                    // default. Only ReferencingOrdered changes the message, to the
                    // reference-application wording. A null tenancyStatus or any other stage gives
                    // the holding-deposit text.
                    if (tenancyStatus.HasValue)
                    { 
                        switch (tenancyStatus.Value)
                        {
                            case OfferTenancyStatus.InitialReferencing:
                                return "Your offer will only be formally accepted when your holding deposit and / or application has been processed";
                            case OfferTenancyStatus.ReferencingOrdered:
                                return "Your offer will only be formally accepted when your reference application has been submitted and processed";
                            case OfferTenancyStatus.ReferencingInProgress:
                                return "Your offer will only be formally accepted when your holding deposit and / or application has been processed";
                            default:
                                return defaultAcceptableStatusMessage;
                        }
                    }
                    return defaultAcceptableStatusMessage;
                case OfferStatus.Accepted:
                    return "Your offer was accepted, pending reference application";
                case OfferStatus.Declined:
                    return "Landlord declined your offer";
                case OfferStatus.CounterOfferMade:
                    return "Landlord made a counter-offer";
                case OfferStatus.WithdrawOffer:
                    return "You withdrew your offer";
                case OfferStatus.Aborted:
                    return "Offer aborted";
                case OfferStatus.OfferUpdated:
                    return "You updated your offer";
                case OfferStatus.WithdrawAcceptance:
                    return "Landlord withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return "Landlord withdrew counter offer";
                case OfferStatus.ExpertNegotiating:
                    return "Expert negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Expert not negotiating";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// The seller's view words a counter-offer as "Negotiated", and the Acceptable and Accepted
        /// lines are prefixed with a short label before the explanation.
        /// </summary>
        public static string SellerOfferNegotiationStatus(this OfferStatus status)
        {
            switch (status)
            {
                case OfferStatus.OfferMade:
                    return "Offer made";
                case OfferStatus.Acceptable:
                    return "Provisionally Accepted; The offer will only be formally accepted when both parties' lawyer details have been entered";
                case OfferStatus.Accepted:
                    return "Accepted; The offer has been formally accepted by both parties";
                case OfferStatus.Declined:
                    return "Declined";
                case OfferStatus.CounterOfferMade:
                    return "Negotiated";
                case OfferStatus.WithdrawOffer:
                    return "Buyer withdrew offer";
                case OfferStatus.Aborted:
                    return "Offer aborted";
                case OfferStatus.OfferUpdated:
                    return "Offer updated";
                case OfferStatus.WithdrawAcceptance:
                    return "You withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return "Counter offer withdrawn";
                case OfferStatus.ExpertNegotiating:
                    return "Expert negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Expert not negotiating";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// preText is worked out before the switch from whether status is ExpertNegotiating, with
        /// isExpert left false. That case returns its own fixed text, so every message built from
        /// preText begins "You have". For example, Declined gives "You have declined the offer".
        /// </summary>
        public static string LandlordOfferNegotiationStatus(
            this OfferStatus status, 
            OfferTenancyStatus? tenancyStatus, 
            bool isForScottishProperty = false)
        {
            var preText = GetPreText(status == OfferStatus.ExpertNegotiating);
            switch (status)
            {
                case OfferStatus.OfferMade:
                    return "Offer made";
                case OfferStatus.Acceptable:
                    // A Scottish property short-circuits to the reference-application text before
                    // the tenancy stage is looked at.
                    if (isForScottishProperty)
                    {
                        return "The offer will only be formally accepted when the tenant's reference application has been made";
                    }

                    // This is the fallback when tenancyStatus is null or holds an unlisted stage,
                    // and it reads "You have provisionally accepted the offer".
                    var defaultAcceptableStatusMessage = $"{preText} provisionally accepted the offer";
                    if (tenancyStatus.HasValue)
                    { 
                        // InitialReferencing and ReferencingInProgress both ask for the
                        // referencing fee. ReferencingOrdered waits for the reference to be
                        // processed.
                        switch (tenancyStatus.Value)
                        {
                            case OfferTenancyStatus.InitialReferencing:
                                return "The offer will only be formally accepted when the tenant has paid the referencing fee";
                            case OfferTenancyStatus.ReferencingOrdered:
                                return "The offer will only be formally accepted when the tenant's reference has been processed";
                            case OfferTenancyStatus.ReferencingInProgress:
                                return "The offer will only be formally accepted when the tenant has paid the referencing fee";
                            default:
                                return defaultAcceptableStatusMessage;
                        }
                    }
                    return defaultAcceptableStatusMessage;
                case OfferStatus.Accepted:
                    return $"{preText} accepted the offer, pending reference application";
                case OfferStatus.Declined:
                    return $"{preText} declined the offer";
                case OfferStatus.CounterOfferMade:
                    return $"{preText} made a counter-offer";
                case OfferStatus.WithdrawOffer:
                    return "Tenant withdrew their offer";
                case OfferStatus.Aborted:
                    return "Offer aborted";
                case OfferStatus.OfferUpdated:
                    return "Tenant updated their offer";
                case OfferStatus.WithdrawAcceptance:
                    return $"{preText} withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return $"{preText} withdrew your counter-offer";
                case OfferStatus.ExpertNegotiating:
                    return "Your expert is negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Your expert is not negotiating";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// The result matches BuyerOfferNegotiationStatus for every status except Acceptable. For
        /// Acceptable, a non-null siteConfig whose ControlBuyerConveyancingOptions is set gives a
        /// contact request using the configured sale-team phone number and email. A null
        /// siteConfig, or the flag being off, gives the lawyer-details text.
        /// </summary>
        public static string BuyerOfferNegotiationHistoryHeadline(this OfferStatus status, ISiteConfig siteConfig = null)
        {
            switch (status)
            {
                case OfferStatus.OfferMade:
                    return "Offer made";
                case OfferStatus.Acceptable:
                    if (siteConfig != null)
                    {
                        return siteConfig.ControlBuyerConveyancingOptions
                            ? $"It is important that we speak to you now to verify your offer, so please contact us on {siteConfig.ConveyancingSaleTeamPhoneNumber} or you can email us at {siteConfig.ConveyancingSaleTeamEmailAddress} to arrange a convenient time for us to contact you."
                            : "The offer will only be formally accepted when both parties' lawyer details have been entered.";
                    }
                    return "The offer will only be formally accepted when both parties' lawyer details have been entered.";
                case OfferStatus.Accepted:
                    return "The offer has been formally accepted by both parties";
                case OfferStatus.Declined:
                    return "Declined";
                case OfferStatus.CounterOfferMade:
                    return "Declined - open to negotiation";
                case OfferStatus.WithdrawOffer:
                    return "Buyer withdrew offer";
                case OfferStatus.Aborted:
                    return "Offer aborted";
                case OfferStatus.OfferUpdated:
                    return "Offer updated";
                case OfferStatus.WithdrawAcceptance:
                    return "Seller withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return "Counter offer withdrawn";
                case OfferStatus.ExpertNegotiating:
                    return "Expert negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Expert not negotiating";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// Returns the same string as SellerOfferNegotiationHistoryHeadline for every status.
        /// Compared with SellerOfferNegotiationStatus, it uses short labels and calls WithdrawOffer
        /// "Offer withdrawn".
        /// </summary>
        public static string SellerOfferNegotiationStatusHeadline(this OfferStatus status)
        {
            switch (status)
            {
                case OfferStatus.Aborted:
                    return "Aborted";
                case OfferStatus.Acceptable:
                    return "Provisionally Accepted";
                case OfferStatus.Accepted:
                    return "Accepted";
                case OfferStatus.CounterOfferMade:
                    return "Counter offer made";
                case OfferStatus.Declined:
                    return "Declined";
                case OfferStatus.ExpertNegotiating:
                    return "Expert negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Expert not negotiating";
                case OfferStatus.OfferMade:
                    return "Offer made";
                case OfferStatus.OfferUpdated:
                    return "Offer updated";
                case OfferStatus.WithdrawAcceptance:
                    return "You withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return "Counter offer withdrawn";
                case OfferStatus.WithdrawOffer:
                    return "Offer withdrawn";
                default:
                    return "Unknown offer status";
            }
        }


        /// <summary>
        /// The mapping is case for case the same as SellerOfferNegotiationStatusHeadline above, so
        /// a change made to one is not reflected in the other unless made in both.
        /// </summary>
        public static string SellerOfferNegotiationHistoryHeadline(this OfferStatus status)
        {
            switch (status)
            {
                case OfferStatus.Aborted:
                    return "Aborted";
                case OfferStatus.Acceptable:
                    return "Provisionally Accepted";
                case OfferStatus.Accepted:
                    return "Accepted";
                case OfferStatus.CounterOfferMade:
                    return "Counter offer made";
                case OfferStatus.Declined:
                    return "Declined";
                case OfferStatus.ExpertNegotiating:
                    return "Expert negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Expert not negotiating";
                case OfferStatus.OfferMade:
                    return "Offer made";
                case OfferStatus.OfferUpdated:
                    return "Offer updated";
                case OfferStatus.WithdrawAcceptance:
                    return "You withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return "Counter offer withdrawn";
                case OfferStatus.WithdrawOffer:
                    return "Offer withdrawn";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// There is no Scottish flag here; only the tenancy stage refines Acceptable. A null
        /// tenancyStatus, InitialReferencing or any unlisted stage gives "Waiting on tenant to
        /// complete referencing". ReferencingOrdered reports the fee as paid, and
        /// ReferencingInProgress gives a short progress line.
        /// </summary>
        public static string LandlordOfferNegotiationStatusHeadline(this OfferStatus status, OfferTenancyStatus? tenancyStatus)
        {
            switch (status)
            {
                case OfferStatus.Aborted:
                    return "Aborted";
                case OfferStatus.Acceptable:
                    if (tenancyStatus.HasValue)
                    { 
                        switch (tenancyStatus.Value)
                        {
                            case OfferTenancyStatus.InitialReferencing:
                                return "Waiting on tenant to complete referencing";
                            case OfferTenancyStatus.ReferencingOrdered:
                                return "Tenant reference fee paid, waiting on tenant to complete referencing";
                            case OfferTenancyStatus.ReferencingInProgress:
                                return "Referencing in progress";
                            default:
                                return "Waiting on tenant to complete referencing";
                        }
                    }
                    return "Waiting on tenant to complete referencing";
                case OfferStatus.Accepted:
                    return "Accepted";
                case OfferStatus.CounterOfferMade:
                    return "Counter offer made";
                case OfferStatus.Declined:
                    return "Declined";
                case OfferStatus.ExpertNegotiating:
                    return "Expert negotiating";
                case OfferStatus.ExpertNotNegotiating:
                    return "Expert not negotiating";
                case OfferStatus.OfferMade:
                    return "Offer made";
                case OfferStatus.OfferUpdated:
                    return "Offer updated";
                case OfferStatus.WithdrawAcceptance:
                    return "Acceptance withdrawn";
                case OfferStatus.WithdrawCounterOffer:
                    return "Counter offer withdrawn";
                case OfferStatus.WithdrawOffer:
                    return "Offer withdrawn";
                default:
                    return "Unknown offer status";
            }
        }

        /// <summary>
        /// OfferMade, OfferUpdated, Acceptable and Accepted get "Fern", and CounterOfferMade gets
        /// "Sea". Every other status, including declines, withdrawals, aborts and the expert
        /// statuses, gets "Cherry". Application.Current must be set, and its resources must hold
        /// Color values under these keys, or the lookup and cast fail.
        /// </summary>
        public static Color OfferStatusColour(this OfferStatus status, bool isOfferer = false)
        {           
            switch (status)
            {
                case OfferStatus.OfferMade:
                case OfferStatus.OfferUpdated:
                    return (Color)Application.Current.Resources["Fern"];
                case OfferStatus.CounterOfferMade:
                    return (Color)Application.Current.Resources["Sea"];
                case OfferStatus.Acceptable:
                case OfferStatus.Accepted:
                    return (Color)Application.Current.Resources["Fern"];
                default:
                    return (Color)Application.Current.Resources["Cherry"];
            }
        }

        /// <summary>
        /// The method only confirms actions the viewer has completed. Statuses that are still open
        /// return null, as does any status not listed, so callers must handle a null result.
        /// </summary>
        public static string OfferResponse(this OfferStatus status)
        {
            switch (status)
            {
                case OfferStatus.Aborted:
                    return $"You have aborted the offer";
                case OfferStatus.Acceptable:
                case OfferStatus.CounterOfferMade:
                case OfferStatus.WithdrawOffer:
                case OfferStatus.OfferMade:
                case OfferStatus.OfferUpdated:
                    return null;
                case OfferStatus.Accepted:
                    return $"You have accepted the offer";
                case OfferStatus.Declined:
                    return $"You have declined the offer";
                case OfferStatus.WithdrawAcceptance:
                    return $"You withdrew acceptance";
                case OfferStatus.WithdrawCounterOffer:
                    return $"You have withdrawn your counter offer";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlisted statuses return string.Empty rather than null, unlike OfferResponse.
        /// </summary>
        public static string SellerResponse(this OfferStatus status, ISiteConfig siteConfig = null, string formattedOfferAmount = "")
        {
            switch (status)
            {
                case OfferStatus.Acceptable:
                    // This is the same siteConfig test as the Acceptable case in
                    // BuyerOfferNegotiationHistoryHeadline. The fallback here promises validation
                    // by the team instead of asking for lawyer details.
                    if (siteConfig != null)
                    {
                        return siteConfig.ControlBuyerConveyancingOptions
                            ? $"It is important that we speak to you now to verify your offer, so please contact us on {siteConfig.ConveyancingSaleTeamPhoneNumber} or you can email us at {siteConfig.ConveyancingSaleTeamEmailAddress} to arrange a convenient time for us to contact you."
                            : "Your offer will only be formally accepted when our team have validated your offer. A member of the team will contact you shortly.";
                    }
                    return "Your offer will only be formally accepted when our team have validated your offer. A member of the team will contact you shortly.";
                case OfferStatus.Declined:
                    return "Declined";
                case OfferStatus.CounterOfferMade:
                    // A non-blank formattedOfferAmount such as "250,000" is returned unchanged as
                    // the whole message. The default empty string, or whitespace, gives the
                    // declined-but-open text.
                    return string.IsNullOrWhiteSpace(formattedOfferAmount) ? "Declined - open to negotiation" : $"{formattedOfferAmount}";
                case OfferStatus.WithdrawAcceptance:
                    return "The seller has withdrawn acceptance of this offer";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Four input combinations give three results. Both false gives "You have", and
        /// isExpertNegotiating alone gives "Your expert has". isExpert alone gives "The customer
        /// has", and both true gives "You have". Callers in this class never pass isExpert, so only
        /// the first two arise from them.
        /// </summary>
        private static string GetPreText(bool isExpertNegotiating, bool isExpert = false)
        {
            var personString = "You";
            var isString = "have";
            if (isExpertNegotiating)
            {
                if (!isExpert)
                {
                    personString = "Your expert";
                    isString = "has";
                }
            }
            else if (isExpert)
            {
                personString = "The customer";
                isString = "has";
            }
            return $"{personString} {isString}";
        }

    }
}
