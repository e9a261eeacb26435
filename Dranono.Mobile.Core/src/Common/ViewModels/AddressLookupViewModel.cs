/*
 * Looks up the addresses for a postcode and shows them as a list the user can pick from, or lets
 * the user choose to enter an address by hand. Initialize runs one search, and
 * ExecuteSearchCommand runs it again. Each search clears Suggestions, asks IPostcodeService for
 * results and adds them through CreateSuggestions. The finally block then sets HasSuggestions,
 * EmptyText and ManualAddressText from whether any suggestions exist. Picking an item and choosing
 * manual entry do no work here; they call the callbacks the owner assigns to
 * ActionOnAddressSelection and ActionOnManualAddress.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Views;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;
using Xamarin.Forms.Internals;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Extensions;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class AddressLookupViewModel : NativeBaseViewModel
    {
        private readonly IPostcodeService _postcodeService;
        private string _postcode;
        private ObservableCollection<AddressLookupItem> _suggestions;
        private string _emptyText;
        private bool _hasSuggestions;
        private string _manualAddressText;

        public IMvxAsyncCommand ExecuteSearchCommand => new MvxAsyncCommand(ExecuteSearch);
        public IMvxAsyncCommand<AddressLookupItem> SelectSuggestionCommand => new MvxAsyncCommand<AddressLookupItem>(SelectSuggestion);
        public IMvxAsyncCommand ManualAddressCommand => new MvxAsyncCommand(NavigateToManualAddress);

        public Func<AddressLookupItem, Task> ActionOnAddressSelection { get; set; }
        public Func<Task> ActionOnManualAddress { get; set; }

        public string Postcode { get => _postcode; set => RaiseAndUpdate(ref _postcode, value); }
        public ObservableCollection<AddressLookupItem> Suggestions { get => _suggestions; set => RaiseAndUpdate(ref _suggestions, value); }
        public string EmptyText { get => _emptyText; set => RaiseAndUpdate(ref _emptyText, value); }
        public bool HasSuggestions { get => _hasSuggestions; set => RaiseAndUpdate(ref _hasSuggestions, value); }
        public string ManualAddressText { get => _manualAddressText; set => RaiseAndUpdate(ref _manualAddressText, value); }

        public AddressLookupViewModel(IPostcodeService postcodeService)
        {
            _postcodeService = postcodeService;
            Suggestions = new ObservableCollection<AddressLookupItem>();
        }

        public override async Task Initialize()
        {
            await ExecuteSearch();
        }


        private async Task ExecuteSearch()
        {
            try
            {
                // Clearing comes before the postcode check, so an empty postcode leaves an empty
                // list, and the finally block then shows the not-found text.
                Suggestions.Clear();
                if (string.IsNullOrEmpty(Postcode))
                    return;
                EmptyText = "";
                _messageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Clear);

                Refit.ApiResponse<Services.PropertySearch.Models.Response.PostcodeSearchResponseModel> response =
                    await _postcodeService.Search(Postcode.ToPostcodeFormat());

                // The search only stops here when there is no response, or when there is no
                // content and the status is a failure; content that arrives with a failure status
                // still goes on to be checked.
                if (response == null || (response.Content == null && !response.IsSuccessStatusCode))
                {
                    Exception exception = response?.FailedException();
                    if (exception != null)
                        _eventTrackerService.TrackException(exception, EventAreaTypes.ViewModel, "AddressLookupViewModel.LoadSuggestions", "Response", AppGlobals.ToDictionary());
                    return;
                }
                // A non-blank Message in the content counts as no match: the exception is thrown
                // into the catch below, which swallows it, so the screen ends up in the empty
                // state.
                if (!string.IsNullOrWhiteSpace(response.Content?.Message))
                    throw new SuggestionsNotFoundException(response.Content?.Message, response.Content?.StatusCode);

                if (response.Content?.Premises == null)
                    return;

                CreateSuggestions(response.Content);
            }
            catch
            {
                //ignore
            }
            finally
            {
                // The finally block runs on every exit path: the early returns, the swallowed
                // exceptions and success alike. The labels therefore always match whatever
                // Suggestions holds at the end.
                _messageDialog.HideLoadingDialog();

                if (Suggestions.Any())
                {
                    HasSuggestions = true;
                    EmptyText = "";
                    ManualAddressText = "or enter your address manually";
                }
                else
                {
                    HasSuggestions = false;
                    EmptyText = "Sorry! We couldn't find anything to match this postcode.";
                    ManualAddressText = "Please enter your address manually";
                }
            }
        }

        /// <summary>
        /// Number and Street come from each premise, while Town, County, Postcode and
        /// IsVirtualValuation come from the response itself, so every item shares them.
        /// </summary>
        private void CreateSuggestions(Services.PropertySearch.Models.Response.PostcodeSearchResponseModel responseModel)
        {
            foreach (var address in responseModel.Premises)
            {
                // For example, Number "12", Street "High Street" and Town "Leeds" give "12, High
                // Street, Leeds".
                string formattedAddress = $"{address.Number}, {address.Street}, {responseModel.Town}";
                // A premise whose formatted text exactly matches an item already added (an
                // ordinal, case-sensitive match) is skipped, so repeated premises show only once.
                if (!Suggestions.Any(x => x.DisplayText.Equals(formattedAddress)))
                {
                    AddressLookupItem item = new AddressLookupItem
                    {
                        DisplayText = formattedAddress,
                        NameNumber = address.Number,
                        Street = address.Street,
                        Town = responseModel.Town,
                        County = responseModel.County,
                        Postcode = responseModel.Postcode,
                        IsVirtualValuation = responseModel.IsVirtualValuation
                    };

                    Suggestions.Add(item);
                }
            }
        }

        private async Task SelectSuggestion(AddressLookupItem selectedItem)
        {
            // With no callback assigned, selecting an item does nothing.
            if (ActionOnAddressSelection != null)
                await ActionOnAddressSelection(selectedItem);
        }

        private async Task NavigateToManualAddress()
        {
            if (ActionOnManualAddress != null)
            {
                // The event is tracked only when a callback exists, so a tap that leads nowhere is
                // not recorded.
                _eventTrackerService.TrackEvent("Val_ChooseProperty_StartedManualAddressFromAddressLookup");
                await ActionOnManualAddress();
            }
        }
    }

    /// <summary>
    /// Holds one suggested address, with the text shown in the list and the separate parts passed
    /// on to the selection callback.
    /// </summary>
    public class AddressLookupItem
    {
        public string DisplayText { get; set; }
        public string Postcode { get; set; }
        public string NameNumber { get; set; }
        public string Street { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public bool IsVirtualValuation { get; set; }
    }
}
