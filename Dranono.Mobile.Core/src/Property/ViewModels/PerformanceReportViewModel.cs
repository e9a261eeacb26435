/*
 * Drives a performance report screen, shown either as the home page or on its own, for the
 * logged-in user's properties. Initialize and each refresh-home-page message call LoadReport. On
 * first use it fetches and filters the property list through GetProperties and picks a property.
 * It then requests the report and a seven-day advert performance series and turns them into
 * bindable flags, scores and graph data. IsHomepage decides whether a failure stays silent or
 * shows an alert and navigates back. The selected property id is written to the logged-in user's
 * DefaultPropertyId and read back whenever the property list is fetched again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels.Helpers;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Models.Extensions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Refit;

using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;
namespace Dranono.Mobile.Core.Property.ViewModels
{
    public class PerformanceReportViewModel : BaseHomePageViewModel
    {
        private readonly IReportService _reportService;
        private readonly IPropertyService _propertyService;
        private readonly IWorkFlowStepTypeRulesService _workFlowStepTypeRulesService;
        /// <summary>
        /// Set after returning from the viewings, offers or feedback screens so that ViewAppearing
        /// reloads the report. Nothing in this class clears it again.
        /// </summary>
        private bool _shouldReloadReportOnAppearing;
        /// <summary>
        /// Re-entry guard for LoadReport. Initialize, the refresh message and ViewAppearing can all
        /// start a load, and a call made while one is running returns at once.
        /// </summary>
        private bool _isPerformanceReportLoading;
        /// <summary>
        /// Shared message for every failure path: a failed report, a missing selected property, an
        /// exception, or a failed advert performance request.
        /// </summary>
        private const string ReportError = "We were unable to get your performance report. Please try again later.";

        #region Commands        
        /// <summary>
        /// Each read of these command properties builds a new MvxAsyncCommand around the matching
        /// private method.
        /// </summary>
        public IMvxCommand ManageViewingsCommand => new MvxAsyncCommand(NavigateToViewings);
        public IMvxCommand ManageOffersCommand => new MvxAsyncCommand(NavigateToOffers);
        public IMvxCommand ManageFeedbackCommand => new MvxAsyncCommand(NavigateToFeedback);
        public IMvxAsyncCommand SelectPropertyCommand => new MvxAsyncCommand(ShowSelectProperty);
        public IMvxAsyncCommand NavigateToAdvertPerformanceCommand =>
            new MvxAsyncCommand(NavigateToAdvertPerformance);
        #endregion

        #region Properties
        private IPropertyModel _selectedProperty;
        public IPropertyModel SelectedProperty
        {
            get => _selectedProperty;

            // A non-null value is also saved as the user's default property, which GetProperties
            // uses to restore the selection after a reload. Setting null leaves the saved id
            // unchanged.
            set
            {
                RaiseAndUpdate(ref _selectedProperty, value);
                if (value != null)
                {
                    AuthenticationHelper.LoggedInUser.DefaultPropertyId = value.Id;
                }
            }
        }

        private PerformanceReport _report;
        public PerformanceReport Report
        {
            get => _report;
            // Every assignment recomputes the average feedback scores through UpdateFeedback.
            // Assigning null therefore turns HasAverageFeedbackScores off.
            set
            {
                RaiseAndUpdate(ref _report, value);
                UpdateFeedback();
            }
        }

        private string _fullAddress;
        public string FullAddress
        {
            get => _fullAddress;
            set => RaiseAndUpdate(ref _fullAddress, value);
        }

        private bool _allowPropertySelection;
        public bool AllowPropertySelection
        {
            get => _allowPropertySelection;
            set => RaiseAndUpdate(ref _allowPropertySelection, value);
        }

        private bool _viewingsWithAction;

        public bool ViewingsWithAction
        {
            get => _viewingsWithAction;
            set => RaiseAndUpdate(ref _viewingsWithAction, value);
        }

        private bool _viewingsWithoutAction;
        public bool ViewingsWithoutAction
        {
            get => _viewingsWithoutAction;
            set => RaiseAndUpdate(ref _viewingsWithoutAction, value);
        }

        private bool _offersWithAction;
        public bool OffersWithAction
        {
            get => _offersWithAction;
            set => RaiseAndUpdate(ref _offersWithAction, value);
        }

        private bool _offersWithoutAction;
        public bool OffersWithoutAction
        {
            get => _offersWithoutAction;
            set => RaiseAndUpdate(ref _offersWithoutAction, value);
        }

        private bool _hasAverageFeedbackScores;
        public bool HasAverageFeedbackScores
        {
            get => _hasAverageFeedbackScores;
            set => RaiseAndUpdate(ref _hasAverageFeedbackScores, value);
        }

        private decimal _averagePresentationScore;
        public decimal AveragePresentationScore
        {
            get => _averagePresentationScore;
            set => RaiseAndUpdate(ref _averagePresentationScore, value);
        }

        private decimal _averageSuitabilityScore;
        public decimal AverageSuitabilityScore
        {
            get => _averageSuitabilityScore;
            set => RaiseAndUpdate(ref _averageSuitabilityScore, value);
        }

        private decimal _averagePriceScore;
        public decimal AveragePriceScore
        {
            get => _averagePriceScore;
            set => RaiseAndUpdate(ref _averagePriceScore, value);
        }

        private bool _isScottishProperty;
        public bool IsScottishProperty
        {
            get => _isScottishProperty;
            set => RaiseAndUpdate(ref _isScottishProperty, value);
        }

        private DateTime? _dateLastUpdatedSearchAndViews;
        public DateTime? DateLastUpdatedSearchAndViews
        {
            get => _dateLastUpdatedSearchAndViews;
            // Builds the label from two separately formatted parts, the date and then the time,
            // joined as "Last updated: date, time". The label is made visible only when a value is
            // present.
            set
            {
                RaiseAndUpdate(ref _dateLastUpdatedSearchAndViews, value);

                if (DateLastUpdatedSearchAndViews != null)
                {
                    var dateLastUpdatedSearchAndViewsDateFormatted = DateLastUpdatedSearchAndViews?.ToString(
                        DateTimeFormat.LastUpdatedDateSearchAndViewsDate.ToStringFormat()) ?? string.Empty;

                    var dateLastUpdatedSearchAndViewsTimeFormatted = DateLastUpdatedSearchAndViews?.ToString(
                                                                       DateTimeFormat.LastUpdatedTime
                                                                           .ToStringFormat()) ??
                                                                   string.Empty;

                    var formattedString =
                        $"Last updated: {dateLastUpdatedSearchAndViewsDateFormatted}, {dateLastUpdatedSearchAndViewsTimeFormatted}";
                    DateLastUpdatedSearchAndViewsIsVisible = true;

                    DateLastUpdatedSearchAndViewsFormatted = formattedString;
                }
                else
                {
                    // A null value only hides the label and the previous formatted text stays.
                    // This is why ResetReport also clears DateLastUpdatedSearchAndViewsFormatted.
                    DateLastUpdatedSearchAndViewsIsVisible = false;
                }
            }
        }

        private string _dateLastUpdatedSearchAndViewsFormatted;
        public string DateLastUpdatedSearchAndViewsFormatted
        {
            get => _dateLastUpdatedSearchAndViewsFormatted;
            private set => RaiseAndUpdate(ref _dateLastUpdatedSearchAndViewsFormatted, value);
        }

        /// <summary>
        /// Properties left after status filtering, sorted by address. They feed both the default
        /// selection and the picker. LoadReport refills the list only when it is empty, so clearing
        /// it forces a fresh fetch.
        /// </summary>
        private readonly List<DashboardPropertyResponseModel> _properties = new List<DashboardPropertyResponseModel>();

        private bool _dateLastUpdatedSearchAndViewsIsVisible;
        public bool DateLastUpdatedSearchAndViewsIsVisible
        {
            get => _dateLastUpdatedSearchAndViewsIsVisible;
            set => RaiseAndUpdate(ref _dateLastUpdatedSearchAndViewsIsVisible, value);
        }

        private bool _feedbackIsVisible;
        public bool FeedbackIsVisible
        {
            get => _feedbackIsVisible;
            set => RaiseAndUpdate(ref _feedbackIsVisible, value);
        }

        /// <summary>
        /// When true, LoadReport never switches AllowPropertySelection on, even when there are
        /// several properties.
        /// </summary>
        private bool _disableMultiplePropertySelection;
        public bool DisableMultiplePropertySelection
        {
            get => _disableMultiplePropertySelection;
            set => RaiseAndUpdate(ref _disableMultiplePropertySelection, value);
        }

        private AdvertPerformanceData _graphData;
        public AdvertPerformanceData GraphData
        {
            get => _graphData;
            set => SetProperty(ref _graphData, value);
        }
        #endregion

        public PerformanceReportViewModel(IReportService reportService, IPropertyService propertyService,
                IWorkFlowStepTypeRulesService workFlowStepTypeRulesService,
                IRedirectionService redirectionService, IHomeHeaderViewModel headerViewModel, ITaskRunner taskRunner)
                : base(redirectionService, headerViewModel, taskRunner)
        {
            _reportService = reportService;
            _propertyService = propertyService;
            _workFlowStepTypeRulesService = workFlowStepTypeRulesService;

            // Home page mode is the starting state, so a load failure stays silent until something
            // sets IsHomepage to false.
            IsHomepage = true;
        }

        public override async Task Initialize()
        {
            // The header is shown only to a logged-in home page user who has upcoming or requested
            // appointments or at least one live property.
            ShowHeaderView = AuthenticationHelper.LoggedInUser.IsLoggedIn && IsHomepage &&
                             (AuthenticationHelper.LoggedInUser.UpcomingAppointments > 0 ||
                             AuthenticationHelper.LoggedInUser.RequestedAppointments > 0 ||
                             AuthenticationHelper.LoggedInUser.HasAtLeastOnePropertyLive);

            await LoadReport();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // With no saved default property, every bound value is cleared and _properties is
            // emptied, so the next load fetches properties again.
            if (!AuthenticationHelper.LoggedInUser.DefaultPropertyId.HasValue)
            {
                ResetReport();
            }

            // A logged-out user gets no data, because LoadReport returns early for them. Setting
            // IsInitialised here lets the view stop waiting anyway.
            if (!AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                _properties.Clear();
                SelectedProperty = null;
                IsInitialised = true;
            }
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            PageTitle = IsHomepage ? string.Empty : "Performance report";
            SetupSubscriptions();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Drops the refresh subscription made in SetupSubscriptions when the view is created,
            // so a destroyed view no longer reloads.
            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }

        private void SetupSubscriptions()
        {
            // The reload runs on a pool task so the messaging callback returns straight away. It
            // forces home page mode, so any failure during this reload stays silent.
            Action<RefreshHomePageMessage> refreshHomePagePerformanceReport = msg => Task.Run(async () =>
            {
                IsHomepage = true;
                await LoadReport();
            });
            _appMessagingCenter.SubscribeToRefreshHomePageMessage(this, refreshHomePagePerformanceReport);
        }

        private async Task LoadReport()
        {
            if (_isPerformanceReportLoading)
            {
                return;
            }

            try
            {
                // Returning inside the try still runs the finally block, which marks the page
                // initialised and clears the loading flag.
                if (!AuthenticationHelper.LoggedInUser.IsLoggedIn)
                    return;

                _isPerformanceReportLoading = true;

                // Properties are fetched only while the list is empty. After a property is picked,
                // the list is reused and only the report is reloaded.
                if (!_properties.Any())
                {
                    await GetProperties();
                    if (!DisableMultiplePropertySelection)
                        AllowPropertySelection = _properties.Count > 1;
                }

                if (SelectedProperty != null)
                {
                    if (IsHomepage)
                    {
                        _eventTrackerService.TrackEvent("PerformanceReportEnteredAsHomepage");
                    }
                    else
                    {
                        _eventTrackerService.TrackEvent("PerformanceReportEntered");
                    }

                    // The loading dialog appears only on Android outside home page mode. The
                    // finally block hides it on Android on every path.
                    if (_deviceService.IsAndroid() && !IsHomepage)
                        _messageDialog.ShowLoadingDialog("Loading report...", MessageDialogMaskType.Black);

                    // Ordinal comparison, so the region text must match exactly, including case.
                    IsScottishProperty = string.Equals(SelectedProperty.RegionType, "Scotland", StringComparison.Ordinal);
                    var getReportDataTask = await _reportService.GetPerformanceReport(
                        PropertyServiceOptionsHelper.UserTaskJson, SelectedProperty.Id);

                    // An invalid response shows an alert and navigates back in standalone mode,
                    // but returns silently on the home page. IsValidResponseData has already
                    // passed any API exception to the error handler.
                    if (!IsValidResponseData(getReportDataTask) && !IsHomepage)
                    {
                        _messageDialog.HideLoadingDialog();
                        await _messageDialog.AlertAsync(ReportError);
                        _navigationService.GoBackView();
                    }
                    else if (!IsValidResponseData(getReportDataTask) && IsHomepage)
                    {
                        return;
                    }

                    // Stops before any field is overwritten when there is no content to map.
                    if (getReportDataTask?.Content == null)
                    {
                        return;
                    }

                    // Address parts are joined as "line1 line2, town, postcode". An empty part
                    // still leaves its separator in place.
                    FullAddress = SelectedProperty.AddressLine1 + " " + SelectedProperty.AddressLine2 + ", " +
                                  SelectedProperty.AddressTown + ", " + SelectedProperty.AddressPostcode;

                    Report = getReportDataTask.Content.MapToPerformanceReport();
                    DateLastUpdatedSearchAndViews = Report.SearchHitsAndViewsLastUpdatedDate;

                    // Exactly one of each action and no-action pair ends up true. For example, 2
                    // viewings awaiting confirmation sets ViewingsWithAction, while 0 keeps
                    // ViewingsWithoutAction.
                    ViewingsWithoutAction = true;
                    ViewingsWithAction = false;

                    if (Report.ViewingsAwaitingConfirmationCount.Value > 0)
                    {
                        ViewingsWithoutAction = false;
                        ViewingsWithAction = true;
                    }

                    OffersWithoutAction = true;
                    OffersWithAction = false;

                    if (Report.OffersNewCount > 0)
                    {
                        OffersWithoutAction = false;
                        OffersWithAction = true;
                    }

                    FeedbackIsVisible = true;

                    // The feedback section is hidden only when the count is exactly zero.
                    if (Report.FeedbackReceivedCount == 0)
                    {
                        FeedbackIsVisible = false;
                    }

                    // The graph loads last, after all report fields are set. If it fails, the
                    // report stays on screen and only an error alert appears.
                    await LoadAdvertPerformance();
                }
                else if (!IsHomepage)
                {
                    await _messageDialog.AlertAsync(ReportError);
                    _navigationService.GoBackView();
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and tracked with a timestamp and the exception message. Only
                // standalone mode then alerts the user and leaves the screen.
                _logger.Log(MvxLogLevel.Error, () => "Property Performance Report data load try failed", ex);
                var customProps = new Dictionary<string, string>
                {
                    {"TimeStamp", DateTime.Now.ToString()},
                    {"Message", ex.Message},
                };

                _eventTrackerService.TrackException(ex, EventAreaTypes.Property, "PerformanceReportViewModel.LoadPageData",
                    ex.Message, customProps);

                if (!IsHomepage)
                {
                    await _messageDialog.AlertAsync(ReportError);
                    _navigationService.GoBackView();
                }
            }
            finally
            {
                // Runs on every exit path, including the early returns. It hides any Android
                // loading dialog and releases the re-entry guard.
                if (_deviceService.IsAndroid())
                    _messageDialog.HideLoadingDialog();

                IsInitialised = true;
                _isPerformanceReportLoading = false;
            }
        }

        private async Task LoadAdvertPerformance()
        {
            // The window is seven whole days ending yesterday. If today is day 10, toDate is day 9
            // and fromDate is day 3, covering days 3 to 9 inclusive.
            var toDate = DateTime.Today.AddDays(-1);
            var fromDate = toDate.AddDays(-6);
            var result = await _reportService.GetAdvertPerformance(
                PropertyServiceOptionsHelper.UserTaskJson,
                SelectedProperty.Id,
                fromDate,
                toDate);

            // A missing body or an unsuccessful status tracks the API error when one exists and
            // shows an error alert, whatever the mode. GraphData keeps its previous value.
            if (result?.Content == null || !result.IsSuccessStatusCode)
            {
                if (result?.Error != null)
                {
                    _eventTrackerService.TrackException(result.Error, EventAreaTypes.Property,
                        "PerformanceReportViewModel.LoadAdvertPerformance", "Response",
                        AppGlobals.ToDictionary());
                }

                _messageDialog.ErrorAlert(ReportError);
                return;
            }

            var generator = new AdvertPerformanceGraphGenerator();
            // The generator receives the returned dates together with fromDate as the start of the
            // seven-day window.
            GraphData = generator.Generate(result.Content.Dates, fromDate);
        }

        private async Task GetProperties()
        {
            // The saved default id is read before filtering, so it survives the rebuild of
            // _properties.
            var propertiesResult = await _propertyService.GetProperties(PropertyServiceOptionsHelper.UserTaskJson);
            var savedDefaultPropertyId = AuthenticationHelper.LoggedInUser.DefaultPropertyId;

            // A null response returns without touching _properties or the selection, so LoadReport
            // then finds no selected property.
            if (propertiesResult == null)
            {
                return;
            }

            // Throws only when there is no content and the status is also unsuccessful. The
            // exception is caught by LoadReport's catch block.
            if (propertiesResult.Content == null && !propertiesResult.IsSuccessStatusCode)
            {
                throw new UnsuccessfulRequestException("PerformanceReportViewModel - GetProperty", false,
                    propertiesResult.Error);
            }

            _properties.Clear();

            if (propertiesResult.Content?.Properties == null || propertiesResult.Content?.Properties.Count == 0)
            {
                return;
            }

            // Each property's status is worked out from its last completed action, its to-let flag
            // (null counts as false) and its publish date. Properties that are RentAccepted or
            // NotYetInstructed are left out.
            foreach (var item in propertiesResult.Content.Properties.OrderBy(x => x.Address).ToList())
            {
                if (item == null)
                    break;
                switch (_workFlowStepTypeRulesService.Status(item.LastActionCompleted, item.ToLet.GetValueOrDefault(), item.PublishDate))
                {
                    case PropertyStatus.RentAccepted:
                    case PropertyStatus.NotYetInstructed:
                        break;

                    default:
                        _properties.Add(item);
                        break;
                }
            }

            // A null saved id makes the comparison false. A saved id that was filtered out makes
            // SelectProperty return null, and LoadReport then treats this as having no selected
            // property.
            if (savedDefaultPropertyId > 0)
            {
                SelectedProperty = SelectProperty(savedDefaultPropertyId.Value);
                return;
            }

            // With no saved default, the first property of the first group from
            // MapToPropertyGroupList becomes the selection.
            var first = _properties.MapToPropertyGroupList().FirstOrDefault();
            if (first != null)
            {
                SelectedProperty = first.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns true only when the response exists, has content and has a success status.
        /// Otherwise any failed exception on the response goes to ErrorHandler before false is
        /// returned.
        /// </summary>
        private bool IsValidResponseData<T>(ApiResponse<T> response)
        {
            if (response == null)
            {
                return false;
            }

            if (response.Content == null || !response.IsSuccessStatusCode)
            {
                var apiException = response.FailedException();
                if (apiException != null)
                {
                    ErrorHandler.HandleServiceException(apiException, "");
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        public override void ViewAppearing()
        {
            // Reloads in the background only after one of the manage commands has returned from
            // its screen. The loading guard stops this from overlapping a load that is already
            // running.
            if (_shouldReloadReportOnAppearing)
            {
                _ = Task.Run(async () =>
                {
                   await LoadReport();
                });
            }
        }

        private async Task NavigateToViewings()
        {
            _eventTrackerService.TrackEvent("PerformanceReport_ViewAwaitingViewings");
            await _navigationService.Navigate<AppointmentsListViewModel>();
            // The flag is set only after the navigation call completes, just like the offers and
            // feedback commands below.
            _shouldReloadReportOnAppearing = true;
        }

        private async Task NavigateToOffers()
        {
            _eventTrackerService.TrackEvent("PerformanceReport_ViewNewOffers");
            await _navigationService.Navigate<OffersListTabsViewModel>();
            _shouldReloadReportOnAppearing = true;
        }

        private async Task NavigateToFeedback()
        {
            _eventTrackerService.TrackEvent("PerformanceReport_ViewFeedback");
            await _navigationService.Navigate<FeedbackListViewModel>();
            _shouldReloadReportOnAppearing = true;
        }
        private async Task NavigateToAdvertPerformance()
        {
            _eventTrackerService.TrackEvent("PerformanceReport_ViewAdvertPerformance");

            // Parameters passed to the advert performance screen. TotalViewings is attended plus
            // upcoming, so 3 attended and 2 upcoming gives 5.
            var nav = new Dictionary<string, object>
            {
                {"PropertyId", SelectedProperty.Id},
                {"TotalSearches", Report.SearchHitsOnRightmoveCount},
                {"TotalViews", Report.ViewedOnRightmoveCount},
                {"TotalViewings",Report.ViewingsAttendedCount + Report.ViewingsUpcomingCount}
            };
            await _navigationService.Navigate<AdvertPerformanceViewModel>(nav);
        }
        /// <summary>
        /// Offers the current filtered properties as picker items and waits for a result. Only a
        /// returned PropertySelectionListItem changes the selection, so any other result leaves the
        /// report as it is.
        /// </summary>
        private async Task ShowSelectProperty()
        {
            var items = new List<PropertySelectionListItem>();

            foreach (var model in _properties)
            {
                items.Add(new PropertySelectionListItem(model));
            }

            var parameters = new Dictionary<string, object> {{"Items", items}};
            var selection = await _navigationService.NavigateWithResult<PropertySelectionListViewModel>(parameters);

            _eventTrackerService.TrackEvent("Home_Tap_PropertySelection_Picker");

            if (selection is PropertySelectionListItem result)
            {
                // The selection is set before LoadReport runs. Because _properties is not empty,
                // the load skips GetProperties and fetches the report for the newly chosen
                // property.
                SelectedProperty = SelectProperty(result.PropertyId);
                await LoadReport();
            }
        }

        private IPropertyModel SelectProperty(int propertyId)
        {
            // Finds the group that contains the id, then the matching property inside it. Returns
            // null when no property has that id.
            return _properties.MapToPropertyGroupList().FirstOrDefault(x => x.Any(a => a.Id == propertyId))
                ?.FirstOrDefault(x => x.Id == propertyId);
        }

        private void UpdateFeedback()
        {
            // Positions 0, 1 and 2 of AverageFeedbackScores are read as presentation, suitability
            // and price. A null or empty list only switches the flag off and leaves the last
            // averages in place.
            var score = Report?.AverageFeedbackScores;

            if (score == null || score.Count == 0)
            {
                HasAverageFeedbackScores = false;
                return;
            }

            AveragePresentationScore = score[0].Score;
            AverageSuitabilityScore = score[1].Score;
            AveragePriceScore = score[2].Score;
            HasAverageFeedbackScores = true;
        }

        private void ResetReport()
        {
            // Puts every bound value back to its initial empty state and clears IsInitialised, so
            // the view waits for the next load.
            _properties.Clear();
            IsInitialised = false;
            SelectedProperty = null;
            Report = null;
            FullAddress = string.Empty;
            AllowPropertySelection = false;
            ViewingsWithAction = false;
            ViewingsWithoutAction = false;
            OffersWithAction = false;
            OffersWithoutAction = false;
            HasAverageFeedbackScores = false;
            AveragePresentationScore = decimal.Zero;
            AverageSuitabilityScore = decimal.Zero;
            AveragePriceScore = decimal.Zero;
            IsScottishProperty = false;
            DateLastUpdatedSearchAndViews = null;
            DateLastUpdatedSearchAndViewsFormatted = string.Empty;
            DateLastUpdatedSearchAndViewsIsVisible = false;
            GraphData = null;
        }
    }
}
