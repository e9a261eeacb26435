using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Extensions;

namespace Dranono.Mobile.Core.Common.Dialogs
{
    public class AddressLookupItem
    {
        public string DisplayText { get; set; }
        public string Postcode { get; set; }
        public string NameNumber { get; set; }
        public string Street { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
    }

    /// <summary>
    /// Dialog that looks up addresses for Postcode and passes the chosen one back to the caller as
    /// its result.
    /// </summary>
    public class AddressSearchViewModel : NativeBaseViewModel
    {
        private readonly IPostcodeService _postcodeService;
        private string _postcode;
        private ObservableCollection<AddressLookupItem> _suggestions;
        private bool _searchInProgress;

        /// <summary>
        /// A new command instance is created on every read of these properties.
        /// </summary>
        public IMvxAsyncCommand ExecuteSearchCommand => new MvxAsyncCommand(ExecuteSearch);
        public IMvxAsyncCommand<AddressLookupItem> SelectSuggestionCommand => new MvxAsyncCommand<AddressLookupItem>(SelectSuggestion);
        public IMvxCommand CloseCommand => new MvxCommand(() =>
        {
            _navigationService.Close(this);
        });


        public AddressSearchViewModel(IPostcodeService postcodeService)
        {
            _postcodeService = postcodeService;
            Suggestions = new ObservableCollection<AddressLookupItem>();
        }

        /// <summary>
        /// Postcode must be set before Initialize runs. If it is empty, the initial search does
        /// nothing.
        /// </summary>
        public override async Task Initialize()
        {
            await ExecuteSearch();
        }

        /// <summary>
        /// Every failure, including a "no results" message, is logged and tracked and never thrown
        /// to the caller. Suggestions are left as they were.
        /// </summary>
        private async Task ExecuteSearch()
        {
            try
            {
                if (string.IsNullOrEmpty(Postcode))
                    return;
                SearchInProgress = true;


#pragma warning disable CS0618 // Type or member is obsolete
                var result = await _postcodeService.Search(Postcode.ToPostcodeFormat());
#pragma warning restore CS0618 // Type or member is obsolete


                // Treated as a failure only when there is no content and the status was not a
                // success. A null result also lands here and is reported through
                // TrackUnexpectedApiResponse.
                if (result?.Content == null && result?.IsSuccessStatusCode != true)
                {
                    var apiException = result?.FailedException();
                    if (apiException != null)
                    {
                        var metaData = AppGlobals.ToDictionary(true);
                        _eventTrackerService.TrackException(apiException, EventAreaTypes.General, $"{nameof(AddressSearchViewModel)}.{nameof(ExecuteSearch)}", "Response", metaData);
                        return;
                    }

                    _eventTrackerService.TrackUnexpectedApiResponse(result);
                    return;
                }

                // A non-empty Message means no results. Throwing sends it to the catch below,
                // where it is tracked like any other failure.
                if (!string.IsNullOrWhiteSpace(result.Content?.Message))
                {
                    // No results returned
                    throw new SuggestionsNotFoundException(result.Content?.Message, result.Content?.StatusCode );
                }

                // With no premises, the previous suggestions and IsInitialised stay unchanged.
                if (result.Content?.Premises == null)
                    return;

                CreateSuggestions(result.Content);

                IsInitialised = true;
            }
            catch (Exception e)
            {
                _logger.ErrorException("Search for address failed", e);

                var metaData = new Dictionary<string, string>
                        {
                            {"TimeStamp", DateTime.Now.ToString()},
                            {"Message", e.Message },
                        };
                _eventTrackerService.TrackException(e, EventAreaTypes.General, $"{nameof(AddressSearchViewModel)}.{nameof(ExecuteSearch)}", e.Message, metaData);
            }
            finally
            {
                // Resets the busy flag on every exit, including the early returns and exceptions.
                SearchInProgress = false;
            }
        }

        /// <summary>
        /// Duplicate display texts are skipped and the first one is kept. For example, two premises
        /// numbered "12" on "High Street" yield one suggestion. Town, county and postcode come from
        /// the response, not from each premise.
        /// </summary>
        private void CreateSuggestions(Services.PropertySearch.Models.Response.PostcodeSearchResponseModel responseModel)
        {
            Suggestions.Clear();
            foreach (var item in responseModel.Premises)
            {
                string formattedAddress = $"{item.Number}, {item.Street}, {responseModel.Town}";
                // Equals here is ordinal and case-sensitive, so "High St" and "high st" both
                // remain.
                if (Suggestions.Any(x => x.DisplayText.Equals(formattedAddress)))
                    continue;

                var suggestion = new AddressLookupItem
                {
                    DisplayText = formattedAddress,
                    NameNumber = item.Number,
                    Street = item.Street,
                    Town = responseModel.Town,
                    County = responseModel.County,
                    Postcode = responseModel.Postcode
                };

                Suggestions.Add(suggestion);
            }
        }

        private async Task SelectSuggestion(object selectedItem)
        {
            // A selection that is not an AddressLookupItem becomes null, and null is still passed
            // back as the result.
            SelectedSuggestion = selectedItem as AddressLookupItem;
            await NavigateBackWithResult(SelectedSuggestion);
        }

        public AddressLookupItem SelectedSuggestion { get; set; }

        public string Postcode
        {
            get => _postcode;
            set => RaiseAndUpdate(ref _postcode, value);
        }

        public ObservableCollection<AddressLookupItem> Suggestions
        {
            get => _suggestions;
            set => RaiseAndUpdate(ref _suggestions, value);
        }

        public bool SearchInProgress
        {
            get => _searchInProgress;
            set => RaiseAndUpdate(ref _searchInProgress, value);
        }
    }
}
