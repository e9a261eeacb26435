/*
 * Drives a location search screen: SearchCommand passes the typed text to the location service
 * wrapper and publishes the returned suggestions, with SearchInProgress set for the duration of
 * the call. Picking a suggestion stores it and navigates back, handing it to the previous screen
 * as the result. Search failures are logged through the event tracker rather than shown.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Domain;
using System.Collections.Generic;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
	public class LocationSearchViewModel : NativeBaseViewModel
    {
	    private readonly ILocationServiceWrapper _locationServiceWrapper;
        private List<LocationSuggestionsResult.LocationSuggestion> _suggestions;
        private bool _searchInProgress;

        public LocationSearchViewModel(ILocationServiceWrapper locationServiceWrapper)
        {
			_locationServiceWrapper = locationServiceWrapper;
		}

        public List<LocationSuggestionsResult.LocationSuggestion> Suggestions
        {
            get => _suggestions;
            set => RaiseAndUpdate(ref _suggestions, value);
        }

        public bool SearchInProgress
        {
            get => _searchInProgress;
            set => RaiseAndUpdate(ref _searchInProgress, value);
        }


        /// <summary>
        /// Each read of this command property builds a new command instance.
        /// </summary>
        public IMvxCommand<string> SearchCommand =>
		new MvxAsyncCommand<string>(SearchForLocations);

        public IMvxCommand CloseCommand => new MvxCommand(() => _navigationService.Close(this));

        public IMvxCommand<LocationSuggestionsResult.LocationSuggestion> ItemSelectedCommand => new MvxAsyncCommand<LocationSuggestionsResult.LocationSuggestion>(ItemSelected);

        public LocationSuggestionsResult.LocationSuggestion SelectedSuggestion { get; set; }

        private async Task ItemSelected(object arg)
        {
            // An argument that is not a LocationSuggestion becomes null through the as cast, and
            // that null is still passed back as the result.
            SelectedSuggestion = arg as LocationSuggestionsResult.LocationSuggestion;
            await NavigateBackWithResult(SelectedSuggestion);
        }

        async private Task SearchForLocations(string prompt)
        {
            try
            {
                SearchInProgress = true;
                Suggestions = await _locationServiceWrapper.Search(prompt);
            }
            catch (Exception e)
            {
                // The exception is swallowed here, so Suggestions keeps its previous value when a
                // search fails.
                var message = $"Error searching for location: {prompt}";
                _eventTrackerService.TrackException(e, EventAreaTypes.Search, nameof(SearchForLocations), message);
            }
            finally
            {
                // Runs whether the search succeeded or threw, so the in-progress flag is cleared
                // in both cases.
                SearchInProgress = false;
            }
        }
	}
}
