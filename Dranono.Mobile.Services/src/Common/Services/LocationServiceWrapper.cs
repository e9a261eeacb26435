/*
 * Wraps two remote lookups used by property search: free-text location suggestions, and turning a
 * search query's location text into coordinates. Both read a Refit response and treat a
 * non-success status as an error. When the response carries its own error object, that error is
 * rethrown; otherwise a generic exception is raised. Each public method catches the error, shows
 * it to the user through the message dialog and reports it to the event tracker. Search therefore
 * never throws and returns an empty list on failure. GeocodeQueryModel changes the query model in
 * place and leaves it untouched when the lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Policy = Polly.Policy;
using Polly;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Exceptions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Refit;
using PropertySearchQueryModel = Dranono.Mobile.Services.PropertySearch.Models.Query.PropertySearchQueryModel;
using IPBGeocodeService = Dranono.Mobile.Services.PropertySearch.Services.IPBGeocodeService;
using PBGeocodeServiceResponseModel = Dranono.Mobile.Services.PropertySearch.Models.Response.PBGeocodeServiceResponseModel;
using PBGeocodeServiceOptionsHelper = Dranono.Mobile.Services.PropertySearch.Services.PBGeocodeServiceOptionsHelper;

namespace Dranono.Mobile.Services.Common.Services
{
    public class LocationServiceWrapper : ILocationServiceWrapper
    {
        private readonly ILocationService _locationService;
        private readonly IMessageDialog _messageDialog;
        private readonly IEventTrackerService _eventTrackerService;
        private readonly IPBGeocodeService _pbGeocodeService;

        public LocationServiceWrapper(ILocationService locationService,
                                      IMessageDialog messageDialog,
                                      IEventTrackerService eventTrackerService,
                                      IPBGeocodeService pbGeocodeService)
        {
            _locationService = locationService;
            _messageDialog = messageDialog;
            _eventTrackerService = eventTrackerService;
            _pbGeocodeService = pbGeocodeService;
        }

        /// <summary>
        /// Returns the service's suggestions for the typed prompt. Every failure ends in the catch
        /// below: a thrown call, a Refit error or an unexpected status. Callers therefore get an
        /// empty list rather than an exception.
        /// </summary>
        public async Task<List<LocationSuggestionsResult.LocationSuggestion>> Search(string prompt)
        {
            var searchResults = new List<LocationSuggestionsResult.LocationSuggestion>();
            try
            {
                var response = await _locationService.GetSuggestions(LocationServiceOptionsHelper.UserTaskJson, prompt).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    // A null body, or a mapped result with no suggestion list, leaves the list
                    // empty and does not count as an error.
                    var suggestions = response.Content?.MapLocationSuggestionsSearchResult();
                    if (suggestions?.LocationSuggestions != null)
                    {
                        searchResults.AddRange(suggestions.LocationSuggestions);
                    }               
                }
                else
                {
                    // The error Refit attached to the response is preferred; the generic exception
                    // covers only a non-success status that has no error object.
                    if (response.Error != null)
                    {
                        throw response.Error;
                    }

                    throw new InvalidOperationException(string.Format("Unexpected Location Service Response. Status Code: {0}", response.StatusCode));
                }
            }
            catch (Exception ex)
            {
                // The toast and the tracked exception both include the prompt, so a failed lookup
                // for "Leeds" reports "Error searching for location: Leeds".
                const string message = "Error searching for location: ";
                _messageDialog.ShowToast(message + prompt);
                _eventTrackerService.TrackException(ex, EventAreaTypes.Search, "Search", message + prompt);
            }
            return searchResults;
        }
        
        public async Task GeocodeQueryModel(PropertySearchQueryModel queryModel)
        {
            // Geocoding is skipped only when both coordinates already differ from "0". A query
            // with Latitude "51.5" and Longitude "0" is still geocoded, while a coordinate stored
            // as "0.0" counts as set.
            if (queryModel.Latitude != "0" && queryModel.Longitude != "0")
            {
                return;
            }

            try
            {
                await GeocodeQueryModelPB(queryModel);
            }
            catch (Exception ex)
            {
                // On failure the query keeps its old coordinates and location text; the user sees
                // an alert and the error is tracked.
                await _messageDialog.ErrorAlertAsync("Could not perform search, try again");
                _eventTrackerService.TrackException(ex, EventAreaTypes.Search, nameof(GeocodeQueryModel));
            }
        }

        private async Task GeocodeQueryModelPB(PropertySearchQueryModel queryModel)
        {
            // The lookup is confined to the UK by appending ",UK" to the free text, so "Camden" is
            // sent as "Camden,UK".
            var response = await _pbGeocodeService.Geocode(PBGeocodeServiceOptionsHelper.UserTaskJson, $"{queryModel.Location},UK");
            
            // All five conditions must hold; a response with status "OK" but an empty result list
            // is treated as a failure.
            if (response.Error == null
                && response.IsSuccessStatusCode
                && response.Content != null
                && response.Content.Status.Equals("OK", StringComparison.InvariantCultureIgnoreCase)
                && response.Content.Results.Any())
            {
                var firstResult = response.Content.Results.First();
                // Coordinates are written with a decimal point, "51.5", whatever the culture.
                queryModel.Latitude = firstResult.Location.Lat.ToString(CultureInfo.InvariantCulture);
                queryModel.Longitude = firstResult.Location.Lng.ToString(CultureInfo.InvariantCulture);
                // The location text is shortened only after the coordinates are set, so a failed
                // geocode keeps the full text.
                queryModel.Location = PrepareSearchLocation(queryModel.Location);
            }
            else
            {
                if (response.Error != null)
                {
                    throw response.Error;
                }

                throw new InvalidOperationException($"Unexpected Geocode Response. Status Code: {response.StatusCode}. " +
                    $"Response Status: {response.Content?.Status}. Location Count: {response.Content?.Results?.Count ?? 0}. Prompt: {queryModel.Location}");
            }
        }

        /// <summary>
        /// Keeps only the text before the first comma: "Camden, London" becomes "Camden", and text
        /// with no comma is returned unchanged.
        /// </summary>
        private string PrepareSearchLocation(string originalLocation)
        {
            var newLocation = originalLocation;

            if (newLocation.Contains(","))
            {
                newLocation = newLocation.Substring(0, newLocation.IndexOf(','));
            }

            return newLocation;
        }
    }
}
