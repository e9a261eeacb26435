/*
 * Drives a property search form: it fills pickers for price, bedrooms, radius and property type
 * from lookup lists, restores a saved search, checks that each minimum stays below its maximum,
 * and on search pushes the choices into the search coordinator before opening the results screen.
 * Start must run first, because it sets the sales channel, builds the lists that the selection
 * setters index into, and only then applies saved values. A chosen location reaches the
 * coordinator through the SelectedSuggestion setter, which also turns searching on. The current
 * choices are saved as plain integer values under two storage keys and restored by finding the
 * list entry whose value matches each one.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using Dranono.Mobile.Services.PropertySearch.Models.Lookup;
using Dranono.Mobile.Services.PropertySearch.Models.Query;
using System.Collections.Generic;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Core.Review.Views;
using Dranono.Mobile.Core.PropertySearch.ViewModels.Interfaces;
using Xamarin.Essentials;
using MvvmCross.Commands;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public class PropertySearchViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Typed location text shorter than this after trimming is not taken as a hint; for example
        /// " a " trims to one character and clears the suggestions.
        /// </summary>
        private const int MinimumNumberOfTypedCharacters = 2;
        /// <summary>
        /// The radius default is the second entry, index 1, not the first;
        /// HasAnyFiltersBeenSelected and the RadiusChanged analytics flag both compare against this
        /// entry.
        /// </summary>
        private const int DefaultRadiusIndex = 1;
        private const int DefaultPropertyTypeIndex = 0;

        private bool _searchInProgress;
        private string _priceRangeText;
        private string _currentTextHint;
        private string _bedroomRangeText;
        /// <summary>
        /// Toast text shown when a property-withdrawn message arrives.
        /// </summary>
        private const string WithdrawnPropertyMessage = "Property unavailable";
        private readonly ISearchCoordinator _searchCoordinator;
        private readonly IReviewController _reviewController;
        private IList<LocationSuggestionsResult.LocationSuggestion> _endpointSuggestions;
        private List<IntegerValuePair> _radiusCollection;
        private IntegerValuePair _selectedSearchRadius;
        private int _selectedRadiusIndex;
        private int _maximumRadiusIndex;
        private PropertySearchType _salesChannel;
        private bool _enableSearch;
        private List<IntegerValuePair> _minPriceSteps;
        private List<IntegerValuePair> _maxPriceSteps;
        private IntegerValuePair _selectedMinPriceStep;
        private IntegerValuePair _selectedMaxPriceStep;
        private List<IntegerValuePair> _lowerBedroomsCollection;
        private List<IntegerValuePair> _higherBedroomsCollection;
        private IntegerValuePair _lowerSelectedBedrooms;
        private IntegerValuePair _higherSelectedBedrooms;
        private List<IntegerValuePair> _propertyTypeCollection;
        private IntegerValuePair _selectedPropertyType;
        private bool _includeSold;
        private string _includeSoldOrLetText;
        private bool _canContinue;
        private string _enteredLocation;

        /// <summary>
        /// Uses the same key, PropertySearchCriteria, that SaveSearchCriteria writes first; Start
        /// restores from this object only when its SaveSearch flag is set.
        /// </summary>
        public PropertySearchViewModel(ISearchCoordinator searchCoordinator, IReviewController reviewController)
        {
            _searchCoordinator = searchCoordinator;
            _reviewController = reviewController;
            SearchPropertyCriteria =
                new SearchPropertyCriteria()
                    .GetData("PropertySearchCriteria");
        }

        /// <summary>
        /// The order matters: the saved sales channel is set before BuildPriceUI so the price lists
        /// match sale or rent, the lists are built before PopulateSearchWithSavedCriteria looks up
        /// saved values in them, and subscriptions come last.
        /// </summary>
        public override void Start()
        {
            SetSalesChannelSavedCriteria();
            BuildPriceUI();
            BuildUIData();
            PopulateSearchWithSavedCriteria();
            SetupSubscriptions();

        }

        private void SetupSubscriptions()
        {
            _appMessagingCenter.SubscribeToPropertyWithdrawnMessage(
                this, 
                ProcessWithdrawnPropertyMessage);
        }

        /// <summary>
        /// The message may arrive off the UI thread, so the toast is queued onto the main thread.
        /// </summary>
        private void ProcessWithdrawnPropertyMessage(PropertyWithdawnMessage obj)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _messageDialog.ShowToast(WithdrawnPropertyMessage);
            });
        }

        /// <summary>
        /// Waits for the location search screen to return; only a LocationSuggestion result is
        /// applied, so any other result, including null, leaves the earlier selection and text
        /// unchanged.
        /// </summary>
        private async Task PerformLocationLookup()
        {
            var result =
                await _navigationService
                    .NavigateWithResult<LocationSearchViewModel>();

            if (result is LocationSuggestionsResult.LocationSuggestion location)
            {
                SelectedSuggestion = location;
                EnteredLocation = location.Location;
            }
        }

        /// <summary>
        /// In this class IsInitialised is true only between ViewAppeared and ViewDisappeared; the
        /// SalesChannel setter uses it to rebuild the price lists only for changes made while the
        /// form is shown.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            IsInitialised = true;
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            IsInitialised = false;
        }

        /// <summary>
        /// Removes the withdrawn-property subscription made in SetupSubscriptions, so the message
        /// center stops calling this instance.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }

        public IList<LocationSuggestionsResult.LocationSuggestion> EndpointSuggestions
        {
            get => _endpointSuggestions;
            set => RaiseAndUpdate(ref _endpointSuggestions, value);
        }

        public LocationSuggestionsResult.LocationSuggestion SelectedSuggestion
        {
            get => _selectedSuggestion;
            // A non-null suggestion is sent to the coordinator at once, with a missing coordinate
            // becoming 0 through GetValueOrDefault, and turns both EnableSearch and CanContinue
            // on; null turns both off. The coordinator takes longitude before latitude.
            set
            {
                RaiseAndUpdate(ref _selectedSuggestion, value);

                if (value != null)
                {
                    _searchCoordinator.UpdateLocation(value.Longitude.GetValueOrDefault(),
                        value.Latitude.GetValueOrDefault(),
                        value.Location
                    );

                    EnableSearch = true;
                    CanContinue = true;
                }
                else
                {
                    EnableSearch = false;
                    CanContinue = false;
                }
            }
        }
        private LocationSuggestionsResult.LocationSuggestion _selectedSuggestion;

        public string CurrentTextHint
        {
            get => _currentTextHint;
            set
            {
                // Empty text sets the stored hint to null and empties the suggestions; text under
                // MinimumNumberOfTypedCharacters after trimming is stored but also empties the
                // suggestions. Both cases return before RaiseAndUpdate, so only longer text
                // reaches it.
                if (value == "")
                {
                    _currentTextHint = null;
                    SetSuggestionsEmpty();
                    return;
                }
                _currentTextHint = value;

                if (_currentTextHint.Trim().Length < MinimumNumberOfTypedCharacters)
                {
                    SetSuggestionsEmpty();
                    return;
                }

                RaiseAndUpdate(ref _currentTextHint, value);
            }
        }

        /// <summary>
        /// Assigns a new empty list through the property setter rather than clearing the old list
        /// in place.
        /// </summary>
        private void SetSuggestionsEmpty()
        {
            EndpointSuggestions = new List<LocationSuggestionsResult.LocationSuggestion>();
        }

        /// <summary>
        /// Picks the sale or rent price lists and the matching include-sold or include-let label
        /// from SalesChannel, then resets both selections to the first entry of each list. The
        /// minimum is set before the maximum, so its check runs against the maximum still selected
        /// from the earlier list. The as casts yield null if a lookup is not a List, and the
        /// indexing that follows needs a list.
        /// </summary>
        private void BuildPriceUI()
        {
            if (SalesChannel == PropertySearchType.Buy)
            {
                MinPriceSteps = PropertySearchLookups.MinSalePriceRangeOptionsList as List<IntegerValuePair>;
                MaxPriceSteps = PropertySearchLookups.MaxSalePriceRangeOptionsList as List<IntegerValuePair>;
                IncludeSoldOrLetText = "Include Sold STC";
            }
            else
            {
                MinPriceSteps = PropertySearchLookups.MinRentPriceRangeOptionsList as List<IntegerValuePair>;
                MaxPriceSteps = PropertySearchLookups.MaxRentPriceRangeOptionsList as List<IntegerValuePair>;
                IncludeSoldOrLetText = "Include Let Agreed";
            }

            SelectedMinPriceStep = MinPriceSteps[0];
            SelectedMaxPriceStep = MaxPriceSteps[0];
        }

        /// <summary>
        /// Fills the bedroom, radius and property type pickers and selects defaults: the first
        /// entries for bedrooms and type, and DefaultRadiusIndex for radius. MaximumRadiusIndex is
        /// the last valid index, so a list of 6 radii gives 5, which bounds an index-based radius
        /// control.
        /// </summary>
        private void BuildUIData()
        {
            LowerBedroomsCollection = PropertySearchLookups.MinBedroomRangeOptionsList as List<IntegerValuePair>;
            HigherBedroomsCollection = PropertySearchLookups.MaxBedroomRangeOptionsList as List<IntegerValuePair>;
            LowerSelectedBedrooms = LowerBedroomsCollection[0];
            HigherSelectedBedrooms = HigherBedroomsCollection[0];

            RadiusCollection = PropertySearchLookups.PropertySearchRadiusList as List<IntegerValuePair>;
            SelectedSearchRadius = RadiusCollection[DefaultRadiusIndex];
            SelectedRadiusIndex = DefaultRadiusIndex;
            MaximumRadiusIndex = RadiusCollection.Count - 1;

            PropertyTypeCollection = PropertySearchLookups.PropertyTypesList as List<IntegerValuePair>;
            SelectedPropertyType = PropertyTypeCollection[DefaultPropertyTypeIndex];
        }

        /// <summary>
        /// Sets a location from coordinates and wraps it in a suggestion so that EnableSearch and
        /// CanContinue are switched on, then saves the criteria at once. SaveSearchCriteria reads
        /// every picker's Value, so this must only be called after Start has filled the selections.
        /// </summary>
        public void SetSearchLocation(string locationName, double latitude, double longitude)
        {
            _searchCoordinator.UpdateLocation(longitude, latitude, locationName);
            SelectedSuggestion = new LocationSuggestionsResult.LocationSuggestion
            {
                Latitude = latitude,
                Longitude = longitude,
                Location = locationName
            };
            SaveSearchCriteria();
        }

        /// <summary>
        /// The _searchInProgress flag makes a second call return at once while it is set; it is
        /// cleared in finally, so an error does not block later searches.
        /// </summary>
        private async Task SearchProperties()
        {
            try
            {
                if (_searchInProgress)
                {
                    return;
                }

                _searchInProgress = true;
                // Every filter is pushed to the coordinator before QueryModel is read, so the
                // query model and the analytics reflect the current form.
                _searchCoordinator.IncludeSoldOrLet(IncludeSoldOrLet);
                _searchCoordinator.UpdateBedroomRange(LowerSelectedBedrooms, HigherSelectedBedrooms);
                _searchCoordinator.UpdatePropertyType(SelectedPropertyType);
                _searchCoordinator.UpdateRadius(SelectedSearchRadius);
                _searchCoordinator.UpdateSearchTypeAndPriceRange(SalesChannel, SelectedMinPriceStep, SelectedMaxPriceStep);

                var queryModel = _searchCoordinator.QueryModel;
                // Analytics are sent only when the coordinator has produced a query model; the
                // search goes ahead without it.
                if (queryModel != null)
                {
                    TrackSearchPerformed(queryModel);
                    TrackPropSearch(queryModel);
                }

                // Saved before navigating, so the criteria persist even if navigation throws.
                SaveSearchCriteria();

                // Tells the results screen whether any picker differs from its default entry.
                var parameters = new Dictionary<string, object>
                { 
                    {"HasFiltersBeenSelected", HasAnyFiltersBeenSelected() }
                };

                await _navigationService.Navigate("pba://propertyresults", parameters);
                // A review prompt is requested only after navigation completes without an
                // exception.
                _reviewController.RequestReview(ReviewType.AfterCompletedSearches);
            }
            catch (Exception e)
            {
                // Any failure in the coordinator updates, saving or navigation is logged and shown
                // as an alert instead of leaving the command as an exception.
                _logger.ErrorException("navigating to search results", e);
                await _messageDialog.AlertAsync("Could not start search, please close the app and try again", null, "OK");
            }
            finally
            {
                _searchInProgress = false;
            }
        }

        /// <summary>
        /// Sends a readable summary of the search. The property type label comes from the current
        /// selection rather than the query model; a null bound prints as empty in the interpolated
        /// ranges, so a search from 100000 with no maximum gives "100000 - ".
        /// </summary>
        private void TrackSearchPerformed(PropertySearchQueryModel queryModel)
        {
            var parameters = new Dictionary<string, string>()
            {
                { "Location",        queryModel.Location },
                { "SalesOrLettings", queryModel.ToLet ? "To Let" : "For Sale" },
                { "PropertyType",    SelectedPropertyType.DisplayValue },
                { "PriceRange",      $"{queryModel.PriceFrom} - {queryModel.PriceTo}" },
                { "BedroomRange",    $"{queryModel.BedroomsFrom} - {queryModel.BedroomsTo}" }
            };
            _eventTrackerService.TrackEvent("PropertySearchPerformed", parameters);
        }

        /// <summary>
        /// Sends flags describing which options differ from the form's defaults. Radius and type
        /// are compared with the entries at DefaultRadiusIndex and DefaultPropertyTypeIndex, so
        /// picking the default radius again reports "No". The sold and let flags exclude each
        /// other: IncludeSoldSet can be "Yes" only for a sales search and IncludeLetSet only for a
        /// letting search.
        /// </summary>
        private void TrackPropSearch(PropertySearchQueryModel queryModel)
        {
            var parameters = new Dictionary<string, string>() 
            {
                { "ToRentSelected", queryModel.ToLet ? "Yes" : "No" },
                { "RadiusChanged",
                    queryModel.SearchRadius == RadiusCollection[DefaultRadiusIndex].Value
                    ? "No" : "Yes"
                },
                { "PropertyTypeChanged",
                    queryModel.Type == PropertyTypeCollection[DefaultPropertyTypeIndex].Value
                    ? "No" : "Yes"
                },
                { "MinPriceSet",
                    queryModel.PriceFrom == null
                    ? "Yes" : "No" },
                { "MaxPriceSet",
                    queryModel.PriceTo == null
                    ? "Yes" : "No" },
                { "MinBedSet",
                    queryModel.BedroomsFrom == null
                    ? "Yes" : "No" },
                { "MaxBedSet",
                    queryModel.BedroomsTo == null
                    ? "Yes" : "No" },
                { "IncludeSoldSet",
                    queryModel.SoldOrLet && queryModel.ToLet == false
                    ? "Yes" : "No" },
                { "IncludeLetSet",
                    queryModel.SoldOrLet && queryModel.ToLet == true
                    ? "Yes" : "No" }
            };
            _eventTrackerService.TrackEvent("PropSearch", parameters);
        }

        /// <summary>
        /// Replaces the criteria with a snapshot of the current form, storing each picker as its
        /// integer Value and the location as the suggestion object, then writes that snapshot under
        /// two keys, the first being the key the constructor uses.
        /// </summary>
        private void SaveSearchCriteria()
        {
            SearchPropertyCriteria = new SearchPropertyCriteria
            {
                SelectedSuggestion = SelectedSuggestion,
                SalesChannel = SalesChannel,
                SelectedSearchRadius = SelectedSearchRadius.Value,
                SelectedPropertyType = SelectedPropertyType.Value,
                SelectedMinPriceStep = SelectedMinPriceStep.Value,
                SelectedMaxPriceStep = SelectedMaxPriceStep.Value,
                LowerSelectedBedrooms = LowerSelectedBedrooms.Value,
                HigherSelectedBedrooms = HigherSelectedBedrooms.Value,
                IncludeSoldOrLet = IncludeSoldOrLet
            };
            SearchPropertyCriteria.Save("PropertySearchCriteria");
            SearchPropertyCriteria.Save("PropertiesForYouSearchCriteria");
        }

        /// <summary>
        /// Compares each picker with its default entry: DefaultRadiusIndex for radius and index 0
        /// for the others. The sales channel and the include sold or let switch do not count as
        /// filters.
        /// </summary>
        private bool HasAnyFiltersBeenSelected()
        {
            return SelectedSearchRadius != RadiusCollection[DefaultRadiusIndex] ||
                   SelectedMinPriceStep != MinPriceSteps[0] ||
                   SelectedMaxPriceStep != MaxPriceSteps[0] ||
                   LowerSelectedBedrooms != LowerBedroomsCollection[0] ||
                   HigherSelectedBedrooms != HigherBedroomsCollection[0] ||
                   SelectedPropertyType != PropertyTypeCollection[0];

        }

        /// <summary>
        /// Runs before the price lists are built, so BuildPriceUI picks the sale or rent lists for
        /// the saved channel.
        /// </summary>
        private void SetSalesChannelSavedCriteria()
        {
            if (SearchPropertyCriteria.SaveSearch)
            {
                SalesChannel = SearchPropertyCriteria.SalesChannel;
            }
        }

        /// <summary>
        /// Restores each saved Value by finding the entry with the same Value in the current lists,
        /// so each saved value must exist in its list, or FindIndex gives -1 and the indexer
        /// throws. The saved suggestion must be non-null because its Location is read. Minimum
        /// price is restored before maximum and lower bedrooms before higher, so each is checked
        /// against the other bound while that bound is still at its default.
        /// </summary>
        private void PopulateSearchWithSavedCriteria()
        {
            if (SearchPropertyCriteria.SaveSearch)
            {
                SalesChannel = SearchPropertyCriteria.SalesChannel;
                SelectedSuggestion = SearchPropertyCriteria.SelectedSuggestion;
                EnteredLocation = SelectedSuggestion.Location;

                SelectedMinPriceStep = MinPriceSteps[MinPriceSteps.FindIndex(a =>
                        a.Value == SearchPropertyCriteria.SelectedMinPriceStep)];

                SelectedMaxPriceStep = MaxPriceSteps[MaxPriceSteps.FindIndex(a =>
                     a.Value == SearchPropertyCriteria.SelectedMaxPriceStep)];

                LowerSelectedBedrooms = LowerBedroomsCollection[LowerBedroomsCollection.FindIndex(a =>
                        a.Value == SearchPropertyCriteria.LowerSelectedBedrooms)];

                HigherSelectedBedrooms = HigherBedroomsCollection[HigherBedroomsCollection.FindIndex(a =>
                      a.Value == SearchPropertyCriteria.HigherSelectedBedrooms)];

                // Radius is restored through both the entry and the index; the index setter reads
                // the same entry from RadiusCollection again, keeping an index-bound control in
                // step.
                var radiusIndex = RadiusCollection.FindIndex(a =>
                    a.Value == SearchPropertyCriteria.SelectedSearchRadius);
                SelectedSearchRadius = RadiusCollection[radiusIndex];
                SelectedRadiusIndex = radiusIndex;

                SelectedPropertyType = PropertyTypeCollection[PropertyTypeCollection.FindIndex(a =>
                        a.Value == SearchPropertyCriteria.SelectedPropertyType)];

                IncludeSoldOrLet = SearchPropertyCriteria.IncludeSoldOrLet;
            }
        }

        public List<IntegerValuePair> RadiusCollection
        {
            get => _radiusCollection;
            set => RaiseAndUpdate(ref _radiusCollection, value);
        }

        public IntegerValuePair SelectedSearchRadius
        {
            get => _selectedSearchRadius;
            set => RaiseAndUpdate(ref _selectedSearchRadius, value);
        }
        /// <summary>
        /// Setting the index also sets SelectedSearchRadius from RadiusCollection, so the index
        /// must lie between 0 and MaximumRadiusIndex; index 1 selects the default second entry.
        /// </summary>
        public int SelectedRadiusIndex
        {
            get => _selectedRadiusIndex;
            set
            {
                RaiseAndUpdate(ref _selectedRadiusIndex, value);
                SelectedSearchRadius = RadiusCollection[SelectedRadiusIndex];
            }
        }

        public int MaximumRadiusIndex
        {
            get => _maximumRadiusIndex;
            set => RaiseAndUpdate(ref _maximumRadiusIndex, value);
        }

        public PropertySearchType SalesChannel
        {
            get => _salesChannel;
            // When the channel changes while IsInitialised is true, the price lists are swapped
            // and both price selections reset to their first entries; otherwise only the value is
            // stored and Start builds the lists.
            set
            {
                RaiseAndUpdate(ref _salesChannel, value);
                if (IsInitialised)
                {
                    BuildPriceUI();
                }
            }
        }
        public bool EnableSearch
        {
            get => _enableSearch;
            set => RaiseAndUpdate(ref _enableSearch, value);
        }

        public List<IntegerValuePair> MinPriceSteps
        {
            get => _minPriceSteps;
            set => RaiseAndUpdate(ref _minPriceSteps, value);
        }
        public List<IntegerValuePair> MaxPriceSteps
        {
            get => _maxPriceSteps;
            set => RaiseAndUpdate(ref _maxPriceSteps, value);
        }

        public IntegerValuePair SelectedMinPriceStep
        {
            get => _selectedMinPriceStep;
            // int.MinValue marks an open bound. A new minimum is accepted when either side is open
            // or it is strictly below the maximum: with a maximum of 300000, 250000 is accepted
            // and 300000 is refused. A refused value is not stored; the change notification for
            // the unchanged property and a toast follow instead.
            set
            {
                if (_selectedMaxPriceStep == null ||
                    _selectedMaxPriceStep.Value == int.MinValue ||
                    value.Value == int.MinValue ||
                    value.Value < _selectedMaxPriceStep.Value)
                {
                    RaiseAndUpdate(ref _selectedMinPriceStep, value);
                    UpdatePriceRangeText();
                }
                else
                {
                    RaisePropertyChanged(nameof(SelectedMinPriceStep));

                    _messageDialog.ShowToast("Invalid price range");
                }
            }
        }
        public IntegerValuePair SelectedMaxPriceStep
        {
            get => _selectedMaxPriceStep;
            // Mirror of the minimum check: a maximum is accepted when either side is open or it is
            // strictly above the minimum, so equal prices are refused.
            set
            {
                if (_selectedMinPriceStep == null ||
                    _selectedMinPriceStep.Value == int.MinValue ||
                    value.Value == int.MinValue ||
                    value.Value > _selectedMinPriceStep.Value)
                {
                    RaiseAndUpdate(ref _selectedMaxPriceStep, value);
                    UpdatePriceRangeText();
                }
                else
                {
                    RaisePropertyChanged(nameof(SelectedMaxPriceStep));

                    _messageDialog.ShowToast("Invalid price range");
                }
            }
        }

        public string PriceRangeText
        {
            get => _priceRangeText;
            set => RaiseAndUpdate(ref _priceRangeText, value);
        }

        /// <summary>
        /// Shows "No min - No max" only when both bounds are open; with one bound open, that
        /// entry's own display text is printed, and a missing selection gives an empty string.
        /// </summary>
        private void UpdatePriceRangeText()
        {
            if (_selectedMinPriceStep != null && _selectedMaxPriceStep != null)
            {
                if (_selectedMinPriceStep.Value == int.MinValue &&
                    _selectedMaxPriceStep.Value == int.MinValue)
                {
                    PriceRangeText = "No min - No max";
                }
                else
                {
                    PriceRangeText = _selectedMinPriceStep.DisplayValue + " to " + _selectedMaxPriceStep.DisplayValue;
                }
            }
            else
            {
                PriceRangeText = string.Empty;
            }
        }

        public bool FiltersMode { get; set; }
        public SearchPropertyCriteria SearchPropertyCriteria { get; set; }

        /// <summary>
        /// Each read builds a new command object around the async method, so a binding holds
        /// whichever instance it read.
        /// </summary>
        [WatchConnection]
        public IMvxCommand SearchCommand =>
            new MvxAsyncCommand(SearchProperties);

        public IMvxCommand LocationLookupCommand =>
            new MvxAsyncCommand(PerformLocationLookup);

        public List<IntegerValuePair> LowerBedroomsCollection
        {
            get => _lowerBedroomsCollection;
            set => RaiseAndUpdate(ref _lowerBedroomsCollection, value);
        }
        public List<IntegerValuePair> HigherBedroomsCollection
        {
            get => _higherBedroomsCollection;
            set => RaiseAndUpdate(ref _higherBedroomsCollection, value);
        }

        public IntegerValuePair LowerSelectedBedrooms
        {
            get => _lowerSelectedBedrooms;
            set
            {
                // Bedrooms allow equal bounds, unlike price: lower 3 with higher 3 is accepted,
                // lower 4 with higher 3 is refused with a toast. The range text is refreshed in
                // both branches.
                if (_higherSelectedBedrooms == null ||
                    _higherSelectedBedrooms.Value == int.MinValue ||
                    value.Value == int.MinValue ||
                    value.Value <= _higherSelectedBedrooms.Value)
                {
                    RaiseAndUpdate(ref _lowerSelectedBedrooms, value);
                }
                else
                {
                    RaisePropertyChanged(nameof(LowerSelectedBedrooms));

                    _messageDialog.ShowToast("Invalid bedroom range");
                }

                UpdateBedroomRangeText();
            }
        }
        public IntegerValuePair HigherSelectedBedrooms
        {
            get => _higherSelectedBedrooms;
            set
            {
                // Mirror of the lower-bedroom check using >=, so a higher value equal to the lower
                // one is accepted.
                if (_lowerSelectedBedrooms == null ||
                    _lowerSelectedBedrooms.Value == int.MinValue ||
                    value.Value == int.MinValue ||
                    value.Value >= _lowerSelectedBedrooms.Value)
                {
                    RaiseAndUpdate(ref _higherSelectedBedrooms, value);
                }
                else
                {
                    RaisePropertyChanged(nameof(HigherSelectedBedrooms));
                    _messageDialog.ShowToast("Invalid bedroom range");
                }

                UpdateBedroomRangeText();
            }
        }

        public string BedroomRangeText
        {
            get => _bedroomRangeText;
            set => RaiseAndUpdate(ref _bedroomRangeText, value);
        }

        /// <summary>
        /// Same text rules as the price range: both bounds open give "No min - No max", otherwise
        /// the two display texts are joined by " to ".
        /// </summary>
        private void UpdateBedroomRangeText()
        {
            if (_lowerSelectedBedrooms != null && _higherSelectedBedrooms != null)
            {
                if (_lowerSelectedBedrooms.Value == int.MinValue &&
                    _higherSelectedBedrooms.Value == int.MinValue)
                {
                    BedroomRangeText = "No min - No max";
                }
                else
                {
                    BedroomRangeText = _lowerSelectedBedrooms.DisplayValue + " to " + _higherSelectedBedrooms.DisplayValue;
                }
            }
            else
            {
                BedroomRangeText = string.Empty;
            }
        }

        public List<IntegerValuePair> PropertyTypeCollection
        {
            get => _propertyTypeCollection;
            set => RaiseAndUpdate(ref _propertyTypeCollection, value);
        }
        public IntegerValuePair SelectedPropertyType
        {
            get => _selectedPropertyType;
            set => RaiseAndUpdate(ref _selectedPropertyType, value);
        }

        /// <summary>
        /// Backed by _includeSold, but it means include sold for sales and include let for
        /// lettings, matching the label set in BuildPriceUI.
        /// </summary>
        public bool IncludeSoldOrLet
        {
            get => _includeSold;
            set => RaiseAndUpdate(ref _includeSold, value);
        }

        public string IncludeSoldOrLetText
        {
            get => _includeSoldOrLetText;
            set => RaiseAndUpdate(ref _includeSoldOrLetText, value);
        }

        public bool CanContinue
        {
            get => _canContinue;
            set => RaiseAndUpdate(ref _canContinue, value);
        }

        public string EnteredLocation
        {
            get => _enteredLocation;
            set => RaiseAndUpdate(ref _enteredLocation, value);
        }

        public bool ShowActionBar
        {
            get => _showActionBar;
            set => RaiseAndUpdate(ref _showActionBar, value);
        }
        private bool _showActionBar;

        public string MessageOpener
        {
            get => _messageOpener;
            set => RaiseAndUpdate(ref _messageOpener, value);
        }
        private string _messageOpener;
    }
}
