/*
 * Drives the buyers' home screen, exposing bindable state and commands for stories, user initials,
 * a book-valuation banner and two property carousels. On initialization, and on Android each time
 * the view appears, it reads the stored "PropertiesForYouSearchCriteria" and, if a search was
 * saved, runs a five-result recently-added search. When that yields no items, it checks location
 * permission and falls back to a five-result proximity search around the device's location. The
 * ShowPropertiesForYou and ShowNearestProperties flags decide which carousel is shown and also
 * steer where the "search more" tile navigates. PropertySearchQueryModel holds the nearby query
 * and is changed in place by UpdateLocationQuery and UpdateRadius before each nearby search.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels.Stories;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels.Interfaces;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using Dranono.Mobile.Services.PropertySearch.Models.Lookup;
using Dranono.Mobile.Services.PropertySearch.Models.Query;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Dranono.Mobile.Services.PropertySearch.Services;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;
using Dranono.Mobile.Shared.Common.Extensions;
using DranonoIntegerValuePair = Dranono.Mobile.Services.Common.Models.IntegerValuePair;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
  /// <summary>
  /// The navigation, device, event-tracking, URL and messaging services used below are not declared
  /// here, so they come from BaseHomePageViewModel.
  /// </summary>
  public class BuyersHomeViewModel : BaseHomePageViewModel
  {
    private readonly IUserService _userService;
    private readonly IStoryManager _storyManager;
    private readonly IGeoLocationService _geoLocationService;
    private readonly IPermissionsService _permissionsService;
    private readonly IPropertySearchService _propertySearchService;
    private readonly IHomePageNavigationService _homePageNavigationService;
    private readonly ISearchCoordinator _searchCoordinator;

    /// <summary>
    /// Each command property builds a new MvxAsyncCommand on every read, so two reads return
    /// distinct command instances.
    /// </summary>
    public IMvxAsyncCommand NavigateToHowDoesItWorkCommand => new MvxAsyncCommand(NavigateToHowDoesItWork);
    public IMvxAsyncCommand NavigateToHowToBoostAppealCommand => new MvxAsyncCommand(NavigateToHowToBoostAppeal);
    public IMvxAsyncCommand NavigateToBookValCommand => new MvxAsyncCommand(NavigateToBookVal);
    public IMvxAsyncCommand NavigateToLoginCommand => new MvxAsyncCommand(NavigateToLogin);
    public IMvxAsyncCommand NavigateToAccountCommand => new MvxAsyncCommand(NavigateToAccount);
    public IMvxAsyncCommand<Story> NavigateToStoryCommand => new MvxAsyncCommand<Story>(NavigateToStory);
    public IMvxAsyncCommand SetLocationCommand => new MvxAsyncCommand(SetCurrentLocation);
    public IMvxAsyncCommand ClearPropertiesForYouCommand => new MvxAsyncCommand(ClearPropertiesForYou);
    /// <summary>
    /// Tiles from both carousels share this command; a tile without a PropertyItem is treated as
    /// the "search more" tile in NavigateToPropertyDetails.
    /// </summary>
    public IMvxAsyncCommand<NearestPropertyItemViewModel> NavigateToPropertyDetailsCommand => new MvxAsyncCommand<NearestPropertyItemViewModel>(NavigateToPropertyDetails);

    /// <summary>
    /// Saved criteria for the properties-for-you search. They are read from storage in the
    /// constructor and again on each Android appearance, and replaced with a new instance after a
    /// successful clear.
    /// </summary>
    public SearchPropertyCriteria SearchPropertyCriteria { get; set; }

    private bool _isUserLoggedIn;
    public bool IsUserLoggedIn
    {
      get => _isUserLoggedIn;
      set => RaiseAndUpdate(ref _isUserLoggedIn, value);
    }

    private string _userInitials;
    public string UserInitials
    {
      get => _userInitials;
      set => RaiseAndUpdate(ref _userInitials, value);
    }

    private IList<Story> _stories = new List<Story>();
    public IList<Story> Stories
    {
      get => _stories;
      set => RaiseAndUpdate(ref _stories, value);
    }
    /// <summary>
    /// Set only after a successful location fix in SetCurrentLocation; nothing else in this class
    /// reads it.
    /// </summary>
    private Coordinate _lastKnownCoordinates;
    public Coordinate LastKnownCoordinates
    {
      get => _lastKnownCoordinates;
      set => RaiseAndUpdate(ref _lastKnownCoordinates, value);
    }

    /// <summary>
    /// True while the OS permission request is outstanding; SetCurrentLocation also resets it in
    /// its finally block, so it cannot stay set after an exception there.
    /// </summary>
    private bool _isPromptingForPermissions;
    public bool IsPromptingForPermissions
    {
      get => _isPromptingForPermissions;
      set => RaiseAndUpdate(ref _isPromptingForPermissions, value);
    }

    private PropertySearchResultsModel _nearestProperties;
    public PropertySearchResultsModel NearestProperties
    {
      get => _nearestProperties;
      set => RaiseAndUpdate(ref _nearestProperties, value);
    }

    private IList<NearestPropertyItemViewModel> _nearestPropertiesItems;
    public IList<NearestPropertyItemViewModel> NearestPropertiesItems
    {
      get => _nearestPropertiesItems;
      set => RaiseAndUpdate(ref _nearestPropertiesItems, value);
    }

    /// <summary>
    /// Both carousel flags start true; the search and location paths below later set them so that
    /// normally only one of the two is visible.
    /// </summary>
    private bool _showNearestProperties = true;
    public bool ShowNearestProperties
    {
      get => _showNearestProperties;
      set => RaiseAndUpdate(ref _showNearestProperties, value);
    }

    private PropertySearchResultsModel _propertiesForYou;
    public PropertySearchResultsModel PropertiesForYou
    {
      get => _propertiesForYou;
      set => RaiseAndUpdate(ref _propertiesForYou, value);
    }

    private IList<NearestPropertyItemViewModel> _propertiesForYouItems;
    public IList<NearestPropertyItemViewModel> PropertiesForYouItems
    {
      get => _propertiesForYouItems;
      set => RaiseAndUpdate(ref _propertiesForYouItems, value);
    }

    private bool _showPropertiesForYou = true;
    public bool ShowPropertiesForYou
    {
      get => _showPropertiesForYou;
      set => RaiseAndUpdate(ref _showPropertiesForYou, value);
    }

    private bool _isLoadingPropertiesForYou;
    public bool IsLoadingPropertiesForYou
    {
      get => _isLoadingPropertiesForYou;
      set => RaiseAndUpdate(ref _isLoadingPropertiesForYou, value);
    }

    private bool _showLocationPrompt;
    public bool ShowLocationPrompt
    {
      get => _showLocationPrompt;
      set => RaiseAndUpdate(ref _showLocationPrompt, value);
    }

    private bool _isLoadingPropertiesNearYou;
    public bool IsLoadingPropertiesNearYou
    {
      get => _isLoadingPropertiesNearYou;
      set => RaiseAndUpdate(ref _isLoadingPropertiesNearYou, value);
    }

    /// <summary>
    /// Invoked only on iOS paths and always with ?., so it may be left null without failing.
    /// </summary>
    private Action _navigateToPropertySearchAction;
    public Action NavigateToPropertySearchAction
    {
      get => _navigateToPropertySearchAction;
      set => RaiseAndUpdate(ref _navigateToPropertySearchAction, value);
    }

    /// <summary>
    /// Reused for every nearby search; it is created once in the constructor so that
    /// UpdateLocationQuery and UpdateRadius always have an instance to write into.
    /// </summary>
    PropertySearchQueryModel _propertySearchQueryModel;
    public PropertySearchQueryModel PropertySearchQueryModel
    {
      get => _propertySearchQueryModel;
      set => RaiseAndUpdate(ref _propertySearchQueryModel, value);
    }

    /// <summary>
    /// RefreshValues sets this from the user's appointment counts on every refresh.
    /// </summary>
    private bool _showBookVal;
    public bool ShowBookVal
    {
      get => _showBookVal;
      set => RaiseAndUpdate(ref _showBookVal, value);
    }

    public BuyersHomeViewModel(
      IUserService userService,
      IStoryManager storyManager,
      IRedirectionService redirectionService,
      IGeoLocationService geoLocationService,
      IPermissionsService permissionsService,
      IPropertySearchService propertySearchService,
      IHomeHeaderViewModel headerViewModel,
      IHomePageNavigationService homePageNavigationService,
      ISearchCoordinator searchCoordinator,
      ITaskRunner taskRunner) : base(redirectionService, headerViewModel, taskRunner)
    {
      _userService = userService;
      _storyManager = storyManager;
      _geoLocationService = geoLocationService;
      _permissionsService = permissionsService;
      _homePageNavigationService = homePageNavigationService;
      _propertySearchService = propertySearchService;
      _propertySearchQueryModel = new PropertySearchQueryModel();
      _searchCoordinator = searchCoordinator;

      // The same key is passed to Delete in ClearPropertiesForYou and read again in ViewAppeared,
      // so all three must agree.
      SearchPropertyCriteria = new SearchPropertyCriteria().GetData("PropertiesForYouSearchCriteria");
    }

    /// <summary>
    /// Order matters: stories are loaded before RefreshValues reads the sorted list, and the
    /// location fallback runs only after the saved search has had a chance to fill
    /// PropertiesForYouItems. Null means no saved search filled it yet; empty means the search ran
    /// and found nothing.
    /// </summary>
    public override async Task Initialize()
    {
      _storyManager.LoadStories(StoryGroup.Buyers);
      RefreshValues();

      await SearchForPropertiesForYou();

      if (PropertiesForYouItems == null || !PropertiesForYouItems.Any())
      {
        await SetLocationPromptVisibility();
      }

      // Awaits an already-completed task, so it adds no delay and no result.
      await Task.FromResult(true);
    }

    /// <summary>
    /// Because this override is async void, the framework does not wait for it; base.ViewAppeared
    /// is reached only after the awaited Android searches finish.
    /// </summary>
    public override async void ViewAppeared()
    {
      RefreshValues();

      // On Android the stored criteria are re-read and the search re-run on every appearance, so
      // criteria saved elsewhere since Initialize are picked up; other platforms only refresh the
      // cached values here.
      if (_deviceService.IsAndroid())
      {
        SearchPropertyCriteria = new SearchPropertyCriteria().GetData("PropertiesForYouSearchCriteria");

        await SearchForPropertiesForYou();

        if (PropertiesForYouItems == null || !PropertiesForYouItems.Any())
        {
          await SetLocationPromptVisibility();
        }
      }

      base.ViewAppeared();
    }

    /// <summary>
    /// Passing false only checks the current permission status without asking the OS. If permission
    /// is already granted, the prompt is hidden and SetCurrentLocation runs; otherwise the prompt
    /// is shown so the user can trigger SetLocationCommand.
    /// </summary>
    private async Task SetLocationPromptVisibility()
    {
      try
      {
        var permission = await GetLocationPermission(false);

        // The nearby carousel replaces the for-you carousel before permission is resolved, so the
        // prompt or the loading state appears in its place.
        ShowNearestProperties = true;
        ShowPropertiesForYou = false;

        if (permission)
        {
          ShowLocationPrompt = false;
          await SetCurrentLocation();
        }
        else
        {
          ShowLocationPrompt = true;
        }
      }
      catch (Exception e)
      {
        //failed to get permissions
        ShowNearestProperties = false;
        ShowLocationPrompt = false;

        // The exception is reported and not rethrown, so Initialize, ViewAppeared and
        // ClearPropertiesForYou carry on after it.
        _eventTrackerService.TrackException(e, EventAreaTypes.ScreenLayout, "NearbyProperties");
      }
    }

    /// <summary>
    /// Recomputes user-derived state; it is called from both Initialize and ViewAppeared, so login
    /// changes made on other screens show up when the user returns.
    /// </summary>
    private void RefreshValues()
    {
      Stories = _storyManager.GetSortedStories();
      IsUserLoggedIn = _userService.UserModel.IsLoggedIn;
      // Forename and surname are joined with a single space before initials are taken, so "Ann"
      // and "Lee" become "Ann Lee" first.
      UserInitials = (_userService.UserModel.Forename + ' ' + _userService.UserModel.Surname).GetInitials();

      // Because && binds tighter than ||, the banner is hidden when a logged-in user has upcoming
      // appointments, or whenever RequestedAppointments is above zero; for example, a logged-out
      // user with RequestedAppointments = 1 still has it hidden.
      if ((_userService.UserModel.IsLoggedIn
           && _userService.UserModel.UpcomingAppointments > 0) ||
          _userService.UserModel.RequestedAppointments > 0
      )
      {
        ShowBookVal = false;
        ShowHeaderView = true;
      }
      else
      {
        // Both branches set ShowHeaderView to true, but only this branch also sets the header view
        // model's SetShowHeaderView to false.
        ShowBookVal = true;
        ShowHeaderView = true;
        HeaderViewModel.SetShowHeaderView = false;
      }

      // Only on iOS is the header refreshed and a buyers-home refresh message published, with this
      // instance as the sender.
      if (_deviceService.IsiOS())
      {
        HeaderViewModel.Refresh();
        _appMessagingCenter.PublishRefreshBuyersHomePageMessage(this);
      }
    }

    /// <summary>
    /// Opens the valuation booking page in NativeWebViewModel; the dictionary keys are looked up by
    /// name on the receiving side, so their spelling must match.
    /// </summary>
    private async Task NavigateToBookVal()
    {
      var navPars = new Dictionary<string, object>
      {
        {
          "Url",
          _urlProvider.WebsiteBookValuation
        },
        {
          "EnableNativeLinkRedirection",
          true
        },
        {
          "EnforceIsWebviewParameter",
          true
        },
        {
          "PageTitle",
          "Book valuation"
        },
        {
          "WebViewFlowType",
          WebViews.WebViewFlow.BookValuation
        }
      };
      // The event is tracked before navigation starts, so it is recorded even if navigation
      // throws.
      _eventTrackerService.TrackEvent("Val_Home_BookValuationWebView");

      await _navigationService.Navigate<NativeWebViewModel>(navPars);
    }


    /// <summary>
    /// The informational pages open in ModalWebViewModel and pass only a title and a URL.
    /// </summary>
    private async Task NavigateToHowDoesItWork()
    {
      var navPars = new Dictionary<string, object>
                      {
                          { "PageTitle", "How does dranono work" },
                          { "Url", _urlProvider.WebsiteHowDoesItWork }
                      };
      _eventTrackerService.TrackEvent("Home_Tap_HowDoesItWork");
      await _navigationService.Navigate<ModalWebViewModel>(navPars);
    }

    private async Task NavigateToHowToBoostAppeal()
    {
      var navPars = new Dictionary<string, object>
                      {
                          { "PageTitle", "How to boost your kerb appeal" },
                          { "Url", _urlProvider.WebsiteBoostAppeal }
                      };
      _eventTrackerService.TrackEvent("Home_Tap_HowToBoost");
      await _navigationService.Navigate<ModalWebViewModel>(navPars);
    }

    private async Task NavigateToLogin()
    {
      // Navigates by route string rather than by view model type.
      await _navigationService.Navigate("pba://login");
    }

    private async Task NavigateToAccount()
    {
      await _navigationService.Navigate<AccountHomeViewModel>();
    }

    /// <summary>
    /// The story view receives the same manager that loaded and sorted the stories here, together
    /// with the tapped story.
    /// </summary>
    private async Task NavigateToStory(Story story)
    {
      var navParameters = new Dictionary<string, object>
                            {
                                { "StoryManager", _storyManager },
                                { "InitialStory", story }
                              };
      await _navigationService.Navigate<StoryViewModel>(navParameters);
    }

    /// <summary>
    /// There are three cases. A tile wrapping a property opens its details. A tile whose ItemName
    /// equals SearchMorePropertiesId opens a search whose target depends on the visible carousel
    /// and on the platform. A null tile, or any other tile, does nothing.
    /// </summary>
    private async Task NavigateToPropertyDetails(NearestPropertyItemViewModel nearProperty)
    {
      if (nearProperty == null) return;

      if (nearProperty.PropertyItem != null)
      {
        var navPars = new Dictionary<string, object>
                      {
                        { "PropertyId", nearProperty.PropertyItem.Id }
                      };
        _eventTrackerService.TrackEvent("BuyersHP_PropertiesNear_TapProperty");
        await _navigationService.Navigate<PropertyDetailsViewModel>(navPars);
      }
      else if (NearestPropertyItemViewModel.SearchMorePropertiesId.Equals(nearProperty.ItemName))
      {
        // When the for-you carousel is visible, the saved criteria are copied into the search
        // coordinator so the results screen starts from the same filters.
        if (ShowPropertiesForYou)
        {
          var location = SearchPropertyCriteria.SelectedSuggestion.Location;
          // Missing coordinates become 0 through GetValueOrDefault.
          var latitude = SearchPropertyCriteria.SelectedSuggestion.Latitude.GetValueOrDefault();
          var longitude = SearchPropertyCriteria.SelectedSuggestion.Longitude.GetValueOrDefault();
          // Each lookup item is resolved from its options list using the stored selection and
          // passed whole to the coordinator, not only its value.
          var minBedrooms = PropertySearchLookups.GetPropertySearchLookupItem(PropertySearchLookups.MinBedroomRangeOptionsList, SearchPropertyCriteria.LowerSelectedBedrooms);
          var maxBedrooms = PropertySearchLookups.GetPropertySearchLookupItem(PropertySearchLookups.MaxBedroomRangeOptionsList, SearchPropertyCriteria.HigherSelectedBedrooms);
          var propertyType = PropertySearchLookups.GetPropertySearchLookupItem(PropertySearchLookups.PropertyTypesList, SearchPropertyCriteria.SelectedPropertyType);
          var searchRadius = PropertySearchLookups.GetPropertySearchLookupItem(PropertySearchLookups.PropertySearchRadiusList, SearchPropertyCriteria.SelectedSearchRadius);
          var minPrice = PropertySearchLookups.GetPropertySearchLookupItem(PropertySearchLookups.MinSalePriceRangeOptionsList, SearchPropertyCriteria.SelectedMinPriceStep);
          var maxPrice = PropertySearchLookups.GetPropertySearchLookupItem(PropertySearchLookups.MaxSalePriceRangeOptionsList, SearchPropertyCriteria.SelectedMaxPriceStep);
          var searchType = SearchPropertyCriteria.SalesChannel;

          _searchCoordinator.UpdateLocation(longitude, latitude, location);
          _searchCoordinator.UpdateBedroomRange(minBedrooms, maxBedrooms);
          _searchCoordinator.UpdatePropertyType(propertyType);
          _searchCoordinator.UpdateRadius(searchRadius);
          _searchCoordinator.UpdateSearchTypeAndPriceRange(searchType, minPrice, maxPrice);

          var navPars = new Dictionary<string, object>
                          {
                              { "HasFiltersBeenSelected", true }
                          };
          _eventTrackerService.TrackEvent("BuyersHP_PropertiesForYou_MoreSearch");
          // On iOS the search action fires first, and then the results page is pushed on top.
          if (_deviceService.IsiOS())
          {
            NavigateToPropertySearchAction?.Invoke();
          }
          await _navigationService.Navigate<PropertySearchResultsViewModel>(navPars);
        }
        else if (_deviceService.IsAndroid())
        {
          // When the nearby carousel is visible, Android opens the search screen directly while
          // iOS hands off to NavigateToPropertySearchAction; in neither case is the coordinator
          // updated.
          _eventTrackerService.TrackEvent("BuyersHP_PropertiesNear_MoreSearch");
          await _navigationService.Navigate<PropertySearchViewModel>();
        }
        else if (_deviceService.IsiOS())
        {
          _eventTrackerService.TrackEvent("BuyersHP_PropertiesNear_MoreSearch");
          NavigateToPropertySearchAction?.Invoke();
        }
      }
    }

    /// <summary>
    /// Requests permission if needed, then takes the last known location and falls back to a live
    /// fix with a three-second timeout. With a fix, it points the shared query at the coordinates
    /// with a radius of 6, runs the proximity search, and maps the results into
    /// NearestPropertiesItems.
    /// </summary>
    private async Task SetCurrentLocation()
    {
      try
      {
        var permission = await GetLocationPermission(true);

        if (permission)
        {
          var coordinates = await _geoLocationService.GetLastKnownLocationAsync();
          if (coordinates == null)
          {
            coordinates = await GetCurrentLocation();
          }

          if (coordinates != null)
          {
            LastKnownCoordinates = coordinates;
            ShowLocationPrompt = false;
            IsLoadingPropertiesNearYou = true;

            // Lng and Lat are passed in the longitude, latitude order that UpdateLocationQuery's
            // parameters expect.
            UpdateLocationQuery(coordinates.Lng, coordinates.Lat);
            // Nearby searches always use a radius value of 6; UpdateRadius keeps only the integer
            // and drops the label.
            UpdateRadius(new DranonoIntegerValuePair(6, "Within 6 miles"));

            _eventTrackerService.TrackEvent("BuyersHP_ObtainedGeoLocation");
            _eventTrackerService.TrackEvent("BuyersHP_NearestPropertySearch");

            await SearchForNearestProperties();
            // If the search did not succeed, NearestProperties keeps any earlier result, which is
            // mapped again here.
            if (NearestProperties != null)
            {
              MapNearestPropertResultsToItems(NearestProperties);
            }

            IsLoadingPropertiesNearYou = false;
            ShowNearestProperties = true;
          }
          else
          {
            _eventTrackerService.TrackEvent("BuyersHP_FailedGeoLocatation");
          }
        }
        else
        {
          _eventTrackerService.TrackEvent("BuyersHP_DeclinedGeoLocation");
        }
      }
      catch (Exception e)
      {
        IsLoadingPropertiesNearYou = false;
        _eventTrackerService.TrackException(e, EventAreaTypes.ScreenLayout, "SetCurrentLocation");
      }
      finally
      {
        // Always clears the prompting flag, including when an exception skips the reset inside
        // GetLocationPermission.
        IsPromptingForPermissions = false;
      }
    }

    /// <summary>
    /// The invariant culture keeps a dot as the decimal separator, so 51.5 is written as "51.5" and
    /// not "51,5" on devices that use a comma.
    /// </summary>
    private void UpdateLocationQuery(double longitude, double latitude)
    {
      PropertySearchQueryModel.Longitude = longitude.ToString(CultureInfo.InvariantCulture);
      PropertySearchQueryModel.Latitude = latitude.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// int.MinValue means "no selection": a null pair, or a value equal to int.MinValue, sets
    /// SearchRadius to null. A value of 6, for example, is stored as 6.
    /// </summary>
    public void UpdateRadius(DranonoIntegerValuePair searchRadius)
    {
      if (searchRadius != null && searchRadius.Value > int.MinValue)
      {
        PropertySearchQueryModel.SearchRadius = searchRadius.Value;
      }
      else
      {
        PropertySearchQueryModel.SearchRadius = null;
      }
    }

    /// <summary>
    /// With requestPermission false, it only reads the status. With true and a status other than
    /// Granted, it asks the OS once. In both cases only a Granted status returns true; denied or
    /// any other status returns false.
    /// </summary>
    private async Task<bool> GetLocationPermission(bool requestPermission)
    {
      var permissionStatus = await _permissionsService.CheckPermissionStatusAsync(DevicePermissions.Location);

      if (requestPermission && permissionStatus != DevicePermissionStatus.Granted)
      {
        IsPromptingForPermissions = true;
        permissionStatus = await _permissionsService.RequestPermissionAsync(DevicePermissions.Location);
        IsPromptingForPermissions = false;
      }

      return permissionStatus == DevicePermissionStatus.Granted;
    }

    /// <summary>
    /// Changes the shared query to page 1, five results, sorted by proximity; location and radius
    /// must already have been written by SetCurrentLocation. If the search fails or has no content,
    /// NearestProperties is left unchanged.
    /// </summary>
    private async Task SearchForNearestProperties()
    {
      if (PropertySearchQueryModel == null) return;

      PropertySearchQueryModel.PageNumber = 1;
      PropertySearchQueryModel.PageSize = 5;
      PropertySearchQueryModel.SortBy = PropertySearchSortBy.Proximity;

      var response = await _propertySearchService.SearchProperties(PropertySearchServiceOptionsHelper.UserTaskJson, PropertySearchQueryModel);

      if (response.IsSuccessStatusCode && response.Content != null)
      {
        NearestProperties = response.Content;
      }
    }

    /// <summary>
    /// Returns at once when SaveSearch is false, leaving items and flags as they were. Otherwise it
    /// builds a new query and, on success, shows whichever carousel has content. On failure it
    /// shows the nearby carousel and keeps the previous items.
    /// </summary>
    private async Task SearchForPropertiesForYou()
    {
      if (SearchPropertyCriteria.SaveSearch == false)
      {
        _eventTrackerService.TrackEvent("Home_SearchNotPerformed_PropertiesForYou");
        return;
      }
      var queryModel = PropertySearchQuerySetupPropertySearchLookup();

      IsLoadingPropertiesForYou = true;

      _eventTrackerService.TrackEvent("Home_SearchPerformed_PropertiesForYou");

      var response = await _propertySearchService.SearchProperties(PropertySearchServiceOptionsHelper.UserTaskJson, queryModel);

      if (response.IsSuccessStatusCode && response.Content != null)
      {
        PropertiesForYouItems = MapPropertiesForYouResultsToItems(response.Content);
        IsLoadingPropertiesForYou = false;
        // With zero properties, the nearby carousel is shown, the for-you carousel is hidden and
        // the items become an empty list, which makes Initialize and ViewAppeared run the location
        // fallback.
        ShowNearestProperties = !response.Content.Properties.Any();
        ShowPropertiesForYou = response.Content.Properties.Any();

        var metricEvent = response.Content.Properties.Any()
          ? "Home_PropertiesFound_PropertiesForYou"
          : "Home_NoProperties_PropertiesForYou";

        _eventTrackerService.TrackEvent(metricEvent);
      }
      else
      {
        IsLoadingPropertiesForYou = false;
        ShowNearestProperties = true;
      }
    }

    /// <summary>
    /// Acts only if deleting the stored criteria under the shared key succeeds. It then tells the
    /// home page to refresh, hides and empties the for-you results, replaces the criteria, and
    /// moves on to the location path.
    /// </summary>
    private async Task ClearPropertiesForYou()
    {
      if (SearchPropertyCriteria.Delete("PropertiesForYouSearchCriteria"))
      {
        _appMessagingCenter.PublishRefreshHomePageMessage(this, _homePageNavigationService.CurrentUserHomePage);
        ShowPropertiesForYou = false;
        PropertiesForYouItems.Clear();
        PropertiesForYou = new PropertySearchResultsModel();
        SearchPropertyCriteria = new SearchPropertyCriteria();
        await SetLocationPromptVisibility();
      }
    }

    /// <summary>
    /// Builds a five-result, recently-added query from the saved criteria. Each selection equal to
    /// int.MinValue counts as unset and is left off; for example, with only SelectedMaxPriceStep
    /// set, PriceTo is filled and PriceFrom keeps its default.
    /// </summary>
    private PropertySearchQueryModel PropertySearchQuerySetupPropertySearchLookup()
    {
      var queryModel = new PropertySearchQueryModel()
      {
        Location = SearchPropertyCriteria.SelectedSuggestion.Location,
        Latitude = SearchPropertyCriteria.SelectedSuggestion.Latitude.GetValueOrDefault().ToString(),
        Longitude = SearchPropertyCriteria.SelectedSuggestion.Longitude.GetValueOrDefault().ToString()
      };
      if (SearchPropertyCriteria.LowerSelectedBedrooms != int.MinValue)
      {
        queryModel.BedroomsFrom = PropertySearchLookups.GetPropertySearchLookupValue(PropertySearchLookups.MinBedroomRangeOptionsList, SearchPropertyCriteria.LowerSelectedBedrooms);
      }

      if (SearchPropertyCriteria.HigherSelectedBedrooms != int.MinValue)
      {
        queryModel.BedroomsTo = PropertySearchLookups.GetPropertySearchLookupValue(PropertySearchLookups.MaxBedroomRangeOptionsList, SearchPropertyCriteria.HigherSelectedBedrooms);
      }

      if (SearchPropertyCriteria.SelectedMinPriceStep != int.MinValue)
      {
        queryModel.PriceFrom = PropertySearchLookups.GetPropertySearchLookupValue(PropertySearchLookups.MinSalePriceRangeOptionsList, SearchPropertyCriteria.SelectedMinPriceStep);
      }

      if (SearchPropertyCriteria.SelectedMaxPriceStep != int.MinValue)
      {
        queryModel.PriceTo = PropertySearchLookups.GetPropertySearchLookupValue(PropertySearchLookups.MaxSalePriceRangeOptionsList, SearchPropertyCriteria.SelectedMaxPriceStep);
      }

      if (SearchPropertyCriteria.SelectedSearchRadius != int.MinValue)
      {
        queryModel.SearchRadius = PropertySearchLookups.GetPropertySearchLookupValue(PropertySearchLookups.PropertySearchRadiusList, SearchPropertyCriteria.SelectedSearchRadius);
      }

      if (SearchPropertyCriteria.SelectedPropertyType != int.MinValue)
      {
        queryModel.Type = PropertySearchLookups.GetPropertySearchLookupValue(PropertySearchLookups.PropertyTypesList, SearchPropertyCriteria.SelectedPropertyType);
      }

      queryModel.SoldOrLet = SearchPropertyCriteria.IncludeSoldOrLet;
      queryModel.SearchType = SearchPropertyCriteria.SalesChannel;
      queryModel.PageNumber = 1;
      queryModel.PageSize = 5;
      queryModel.SortBy = PropertySearchSortBy.RecentlyAdded;

      return queryModel;
    }

    private async Task<Coordinate> GetCurrentLocation()
    {
      // A live fix is allowed three seconds: TimeSpan(0, 0, 3) is hours, minutes, seconds.
      var timeout = new TimeSpan(0, 0, 3);
      return await _geoLocationService.GetLocationAsync(timeout);
    }

    /// <summary>
    /// Wraps each property in an item view model and replaces NearestPropertiesItems with a single
    /// assignment, so the binding sees one change.
    /// </summary>
    private void MapNearestPropertResultsToItems(PropertySearchResultsModel propertySearchResults)
    {
      var items = new List<NearestPropertyItemViewModel>();
      foreach (var property in propertySearchResults.Properties)
      {
        var nearestPropertyItemViewModel = new NearestPropertyItemViewModel()
        {
          PropertyItem = property
        };
        items.Add(nearestPropertyItemViewModel);
      }

      NearestPropertiesItems = items;
    }

    /// <summary>
    /// Uses the same wrapping as for nearby results, but returns the list so the caller assigns
    /// PropertiesForYouItems.
    /// </summary>
    private List<NearestPropertyItemViewModel> MapPropertiesForYouResultsToItems(PropertySearchResultsModel propertySearchResults)
    {
      var items = new List<NearestPropertyItemViewModel>();
      foreach (var property in propertySearchResults.Properties)
      {
        var nearestPropertyItemViewModel = new NearestPropertyItemViewModel()
        {
          PropertyItem = property
        };
        items.Add(nearestPropertyItemViewModel);
      }

      return items;
    }
  }
}
