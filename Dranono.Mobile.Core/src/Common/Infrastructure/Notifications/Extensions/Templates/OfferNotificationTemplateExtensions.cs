/*
 * Builds the HTML-marked text of an offer notification from its subtype, the formatted amount and
 * the other party's name. The price formatter is resolved from the IoC container on every call.
 * For Placed, Withdrawn and Updated, the property address appears only when multiProperty is true.
 * Accepted, Declined and OfferAcceptanceWithdrawnForBuyer always include it. Any other subtype
 * returns the supplied message unchanged.
 */
using ELDALIA.Mobile.PushNotifications.Contract.Data;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications.Extensions.Templates
{
    public static class OfferNotificationTemplateExtensions
    {
        public static string GetMessage(this OfferNotificationData data, bool multiProperty, string propertyAddress, string message)
        {
            // Resolved before the switch, so even the default case needs IPriceFormatter
            // registered in the container.
            var priceFormatter = IoC.Container.Get<IPriceFormatter>();
            
            switch (data.Subtype)
            {
                case OfferSubtype.Placed:
                    // With multiProperty false the "for {propertyAddress}" part is dropped,
                    // leaving "Offer of <b>amount</b> received from <b>name</b>".
                    return multiProperty ? 
                        $"Offer of <b>{priceFormatter.From(data.Amount)}</b> for {propertyAddress} received from <b>{data.OtherPartyFullName}</b>" :
                        $"Offer of <b>{priceFormatter.From(data.Amount)}</b> received from <b>{data.OtherPartyFullName}</b>";
                case OfferSubtype.Withdrawn:
                    return multiProperty ? 
                        $"Offer of <b>{priceFormatter.From(data.Amount)}</b> for {propertyAddress} withdrawn by <b>{data.OtherPartyFullName}</b>":
                        $"Offer of <b>{priceFormatter.From(data.Amount)}</b> withdrawn by <b>{data.OtherPartyFullName}</b>";
                case OfferSubtype.Accepted:
                    return $"Offer of <b>{priceFormatter.From(data.Amount)}</b> for {propertyAddress} accepted by <b>{data.OtherPartyFullName}</b>";
                case OfferSubtype.Declined:
                    return $"Offer of <b>{priceFormatter.From(data.Amount)}</b> for {propertyAddress} declined by <b>{data.OtherPartyFullName}</b>";
                case OfferSubtype.Updated:
                    return multiProperty ? 
                        $"Offer of <b>{priceFormatter.From(data.Amount)}</b> for {propertyAddress} updated by <b>{data.OtherPartyFullName}</b>" : 
                        $"Offer of <b>{priceFormatter.From(data.Amount)}</b> updated by <b>{data.OtherPartyFullName}</b>";
                case OfferSubtype.OfferAcceptanceWithdrawnForBuyer:
                    return
                        $"<b>{data.OtherPartyFullName}</b> withdrew acceptance of your offer of <b>{priceFormatter.From(data.Amount)}</b> for {propertyAddress}";
                // Subtypes without a template hand back the caller's message as given, including
                // null if null was passed.
                default:
                    return message;
                    
            }
        }
    }
}
