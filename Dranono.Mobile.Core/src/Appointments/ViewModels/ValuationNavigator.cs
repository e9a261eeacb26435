/*
 * Routes a valuation to the matching screen. An attended valuation opens the property list, and
 * any other status opens appointment details keyed by the booking id. Booking a new valuation
 * opens an in-app web view at the book-valuation address.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Core.WebViews;

namespace Dranono.Mobile.Core.Appointments.ViewModels.Helpers
{
    public class ValuationNavigator : IValuationNavigator
    {
        private readonly INavigationService _navigationService;
        private readonly IUrlProvider _urlProvider;

        public ValuationNavigator(INavigationService navigationService, IUrlProvider urlProvider)
        {
            _navigationService = navigationService;
            _urlProvider = urlProvider;
        }

        public async Task NavigateToValuation(AppointmentsListItemViewModel item)
        {
            if (item.AppointmentStatus == AppointmentStatus.Attended)
            {
                await _navigationService.Navigate<PropertyListViewModel>();
            }
            else
            {
                var navData = new Dictionary<string, object>
                {
                    { "AppointmentType", AppointmentType.Valuation },
                    { "AppointmentId", item.BookingId }
                };
                 await _navigationService.Navigate<AppointmentDetailsViewModel>(navData);
            }
        }

        public async Task NavigateToNewValuation()
        {
            // Web view options: native link redirection and the enforced is-webview parameter are
            // on, and the flow type marks this as the book-valuation flow.
            var navigationData = new Dictionary<string, object>
            {
                { "Url", _urlProvider.WebsiteBookValuation},
                { "EnableNativeLinkRedirection", true},
                { "EnforceIsWebviewParameter", true},
                { "PageTitle", "Book valuation"},
                { "WebViewFlowType", WebViewFlow.BookValuation }
            };

            await _navigationService.Navigate<NativeWebViewModel>(navigationData);
        }
    }
}
