/*
 * Routes appointment screens to the appointment details page, offer pages and a web page for
 * booking a viewing. NavigateToMakeOffer fetches the property's offers through the offer service
 * and maps them using the Europe/London zone. It takes the last mapped entry as the current offer.
 * With no offer it opens a make-offer page, choosing the tenant page when the property is to let.
 * With an offer it opens a negotiation or manage page. Viewing bookings are refused with an alert
 * for withdrawn or sold properties and otherwise open an in-app web view on the booking URL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.Offers.Extensions;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Appointments.ViewModels.Helpers
{
    public class ViewingNavigator : IViewingNavigator
    {
        private readonly INavigationService _navigationService;
        private readonly IOfferService _offerService;
        private readonly IOffersNavigationService _offersNavigationService;
        private readonly IUrlProvider _urlProvider;
        private readonly IMessageDialog _messageDialog;

        public ViewingNavigator(INavigationService navigationService,
            IOfferService offerService,
            IOffersNavigationService offersNavigationService,
            IUrlProvider urlProvider,
            IMessageDialog messageDialog)
        {
            _navigationService = navigationService;
            _offerService = offerService;
            _offersNavigationService = offersNavigationService;
            _urlProvider = urlProvider;
            _messageDialog = messageDialog;
        }

        public async Task NavigateToViewing(AppointmentsListItemViewModel item)
        {
            // The details page is given the appointment's item type and booking id under string
            // keys, so renaming a key changes what the destination receives.
            var parameters = new Dictionary<string, object>
            {
                {"AppointmentType", item.ItemType},
                {"AppointmentId", item.BookingId}
            };

            await _navigationService.Navigate<AppointmentDetailsViewModel>(parameters);
        }

        public async Task NavigateToMakeOffer(AppointmentsDetailResponse.Appointment appointment)
        {
            // A null appointment does nothing.
            if (appointment == null)
            {
                return;
            }

            var offer = await GetOffer(appointment.Property.Id, IanaTimeZone.EuropeLondon);

            var isToLet = appointment.Property.ToLet;

            // A missing offer covers a failed request, empty content and zero mapped groups. In
            // each case the user is sent to start a new offer.
            if (offer == null)
            {
                if (isToLet)
                {
                    await _offersNavigationService.NavigateToTenantMakeOffer(appointment.Property.Id);
                }
                else
                {
                    await _offersNavigationService.NavigateToMakeOffer(appointment.Property.Id);
                }

                return;
            }

            await NavigateToOfferNegotiation(appointment, offer);
        }

        /// <summary>
        /// Returns null on a failed response or null content, after passing the error to the shared
        /// handler. Otherwise returns the last element of the mapped groups. For example, three
        /// groups yield the third, and none yields null.
        /// </summary>
        private async Task<BaseOfferModel> GetOffer(int propertyId, IanaTimeZone propertyTimeZone)
        {
            var response = await _offerService.GetOffers(propertyId);

            if (!response.IsSuccessStatusCode)
            {
                ErrorHandler.HandleServiceException(response.Error, "");

                return null;
            }

            if (response?.Content == null)
            {
                return null;
            }

            var offerGroups = response.Content.MapToOfferGroups(propertyTimeZone);

            BaseOfferModel offer = null;
            // LastOrDefault alone would also give null on an empty list. The count check does not
            // change the result.
            if (offerGroups.Count > 0)
            {
                offer = offerGroups.LastOrDefault();
            }

            return offer;
        }

        private async Task NavigateToOfferNegotiation(AppointmentsDetailResponse.Appointment appointment, BaseOfferModel offer)
        {
            if (appointment == null || offer == null)
            {
                return;
            }

            // The property's to-let flag and the offer's tenant flag pick the page. To let with a
            // tenant offer opens tenant negotiation. To let without one opens landlord
            // negotiation. A property that is not to let opens manage offer, whatever the tenant
            // flag is.
            if (appointment.Property.ToLet && offer.IsViewingAsTenant)
            {
                await _offersNavigationService.NavigateToTenantOfferNegotiation(offer.Id);
            }
            else if (appointment.Property.ToLet && !offer.IsViewingAsTenant)
            {
                await _offersNavigationService.NavigateToLandlordOfferNegotiation(offer.Id);
            }
            else
            {
                await _offersNavigationService.NavigateToManageOffer(offer.Id);
            }
        }

        public async Task NavigateToArrangeNewViewing(AppointmentsDetailResponse.Appointment appointment)
        {
            // The withdrawn and sold checks run before the property-id overload, so blocked
            // properties never reach the booking web page.
            if (appointment.CheckPropertyIsWithdrawn() || appointment.CheckPropertyIsSold())
            {
                await _messageDialog.AlertAsync("Sorry - this property is no longer on the market", "Booking Unavailable", "OK");

                return;
            }

            await NavigateToArrangeNewViewing(appointment.Property.Id);
        }

        public async Task NavigateToArrangeNewViewing(int propertyId)
        {
            // The web view gets a fixed title, the booking URL built for this property id and both
            // boolean flags set to true.
            var parameters = new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"PageTitle", "Book a viewing"},
                {"Url", _urlProvider.BookViewing(propertyId)}
            };

            await _navigationService.Navigate<NativeWebViewModel>(parameters);
        }
    }
}
