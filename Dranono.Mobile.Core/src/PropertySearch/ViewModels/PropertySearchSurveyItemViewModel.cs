/*
 * Survey row placed among the search results. Its command resolves the navigation and event
 * tracking services from the container when tapped, rather than through a constructor. It then
 * opens the survey link in the in-app web view, passing a page title and enabling native link
 * redirection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.PropertySearch.Models.Interfaces;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public class PropertySearchSurveyItemViewModel : ObservableObject, IPropertySearchResultBaseItem
    {
        public IMvxAsyncCommand TakeSurveyCommand
        {
            // Each get builds a new command instance around TakeSurvey.
            get { return new MvxAsyncCommand(TakeSurvey); }
        }

        public PropertySearchSurveyItemViewModel()
        {
        }

        private async Task TakeSurvey()
        {
            INavigationService navigationService = IoC.Container.Get<INavigationService>();
            IEventTrackerService eventTrackerService = IoC.Container.Get<IEventTrackerService>();
            IDictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "Url", Urls.ThirdParty.SearchSurvey },
                { "PageTitle", "Customer search survey" },
                { "EnableNativeLinkRedirection", true }
            };
            // The tap event is tracked only after the awaited navigation completes, so a
            // navigation that throws records no event.
            await navigationService.Navigate<NativeWebViewModel>(parameters);
            eventTrackerService.TrackEvent("SearchSurveyTaken_ButtonTapped");
        }
    }
}
