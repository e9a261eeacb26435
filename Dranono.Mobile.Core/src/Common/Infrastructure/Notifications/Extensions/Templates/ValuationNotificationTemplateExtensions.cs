/*
 * Only for SellerValuationSent, replaces the supplied message with an asking-price sentence that
 * holds the formatted recommended price, followed by a <br/> line. Every other subtype returns the
 * message as given.
 */
using ELDALIA.Mobile.PushNotifications.Contract.Data;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications.Extensions.Templates
{
    public static class ValuationNotificationTemplateExtensions
    {
        public static string GetMessage(this ValuationNotificationData data, string propertyAddress, string message)
        {
            if (data.Subtype == ValuationSubtype.SellerValuationSent)
            {
                // Resolved only inside this branch, so other subtypes never touch the container.
                var priceFormatter = IoC.Container.Get<IPriceFormatter>();
                
                return $"Your recommended asking price for {propertyAddress} is <b>{priceFormatter.From(data.RecommendedPrice)}</b>"+
                       "<br/>View your report for more details";
            }

            return message;
        }
    }
}
