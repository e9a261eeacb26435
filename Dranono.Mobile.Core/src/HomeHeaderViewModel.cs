/*
 * Drives the home screen header: greeting, initials, a date-sorted list of upcoming and requested
 * appointments, and prompts for availability, a survey and mortgages. ViewAppeared starts
 * Initialise on a background task at most once per Refresh. Initialise first loads appointments
 * through the GraphQL service, which also records whether the user has a live property without
 * accompanied viewing. SetAvailabilityPrompt then reads that flag, so the two calls must stay in
 * that order. Dismissal of the survey and availability prompts is stored in the cache, so they
 * stay hidden on later loads. Commands turn taps into navigation and tracking events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Formatters;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Diary.ViewModels;
using Dranono.Mobile.Services.Common;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Queries.HomeHeaderResponse;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Diary.Services;
using Dranono.Mobile.Services.Diary.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.SiteConfig;
using Refit;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Extensions;

using Dranono.Mobile.Shared.Common.Helpers;
namespace Dranono.Mobile.Core
{
    public class HomeHeaderViewModel : ObservableObject, IHomeHeaderViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IHomeGraphQLService _graphQLService;
        private readonly IEventTrackerService _eventTrackerService;
        private readonly ITaskRunner _taskRunner;
        private readonly IUserService _userService;
        private readonly IAppMessagingCenter _appMessagingCenter;
        private readonly IDiaryService _diaryService;
        private readonly ICacheStorageService _cacheStorageService;
        private readonly ISiteConfig _siteConfig;
        private readonly IWorkFlowStepTypeRulesService _workflowStepTypeRulesService;
        private readonly IUrlProvider _urlProvider;

        /// <summary>
        /// Guards ViewAppeared so the data loads once; only Refresh clears it, and the load then
        /// runs on the next ViewAppeared.
        /// </summary>
        private bool _isInitialised;
        /// <summary>
        /// Set by ShowUpcomingAppointments and read by SetAvailabilityPrompt. It starts false, and
        /// if the appointments call fails it keeps its earlier value.
        /// </summary>
        private bool _hasLiveNonAVProperties;
        /// <summary>
        /// Passed with every exception this class tracks, to mark errors raised while handling a
        /// service response.
        /// </summary>
        private const string ResponseTag = "Response";

        /// <summary>
        /// Lets the host stop Initialise from setting ShowHeaderView to true. It does not hide a
        /// header that is already showing.
        /// </summary>
        public bool SetShowHeaderView { get; set; } = true;
        public bool ShowMortgagePrompt { get; set; } = true;

        #region bound properties
        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        private string _userInitials;
        public string UserInitials
        {
            get => _userInitials;
            set => SetProperty(ref _userInitials, value);
        }

        private string _headerText;
        public string HeaderText
        {
            get => _headerText;
            set => SetProperty(ref _headerText, value);
        }

        private bool _hasItems;
        public bool HasItems
        {
            get => _hasItems;
            set => SetProperty(ref _hasItems, value);
        }

        /// <summary>
        /// The same collection instance is cleared and refilled on each load, so bound lists keep
        /// their subscription.
        /// </summary>
        private RangeSupportObservableCollection<HomeHeaderItemViewModel> _items = new RangeSupportObservableCollection<HomeHeaderItemViewModel>();
        public RangeSupportObservableCollection<HomeHeaderItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private bool _showAvailabilityPrompt;
        public bool ShowAvailabilityPrompt
        {
            get => _showAvailabilityPrompt;
            set => SetProperty(ref _showAvailabilityPrompt, value);
        }

        private bool _showSurveyPrompt;
        public bool ShowSurveyPrompt
        {
            get => _showSurveyPrompt;
            set => SetProperty(ref _showSurveyPrompt, value);
        }

        private bool _showMortagePrompt;
        public bool ShowMortagePrompt
        {
            get => _showMortagePrompt;
            set => SetProperty(ref _showMortagePrompt, value);
        }

        private bool _showHeaderView;
        public bool ShowHeaderView
        {
            get => _showHeaderView;
            set => SetProperty(ref _showHeaderView, value);
        }

        #endregion

        #region commands 

        /// <summary>
        /// Each command property is expression-bodied, so every read returns a new command
        /// instance.
        /// </summary>
        public IMvxAsyncCommand NavigateToAccountCommand =>
            new MvxAsyncCommand(NavigateToAccount);

        public IMvxAsyncCommand<HomeHeaderItemViewModel> NavigateToItemCommand =>
            new MvxAsyncCommand<HomeHeaderItemViewModel>(NavigateToItem);

        public IMvxAsyncCommand NavigateToAvailabilityCommand =>
            new MvxAsyncCommand(NavigateToAvailability);

        public IMvxAsyncCommand NavigateToMortgageCommand =>
            new MvxAsyncCommand(NavigateToMortgage);

        public IMvxCommand DismissAvailabilityCommand =>
            new MvxCommand(DismissAvailability);

        public IMvxAsyncCommand NavigateToSurveyCommand =>
            new MvxAsyncCommand(NavigateToSurvey);

        public IMvxCommand DismissSurveyCommand =>
            new MvxCommand(DismissSurvey);
        #endregion

        public HomeHeaderViewModel(INavigationService navigationService,
            IHomeGraphQLService graphQLService,
            IEventTrackerService eventTrackerService,
            ITaskRunner taskRunner,
            IUserService userService,
            IAppMessagingCenter appMessagingCenter,
            IDiaryService diaryService,
            ICacheStorageService cacheStorageService,
            ISiteConfig siteConfig,
            IWorkFlowStepTypeRulesService workflowStepTypeRulesService,
            IUrlProvider urlProvider)
        {
            _navigationService = navigationService;
            _graphQLService = graphQLService;
            _eventTrackerService = eventTrackerService;
            _taskRunner = taskRunner;
            _userService = userService;
            _appMessagingCenter = appMessagingCenter;
            _diaryService = diaryService;
            _cacheStorageService = cacheStorageService;
            _siteConfig = siteConfig;
            _workflowStepTypeRulesService = workflowStepTypeRulesService;
            _urlProvider = urlProvider;
        }

        /// <summary>
        /// Returns at once after the first call, until Refresh is called. The flag is set before
        /// the task starts, so a second ViewAppeared during loading cannot start a second load.
        /// </summary>
        public void ViewAppeared()
        {
            if (_isInitialised)
            {
                return;
            }

            _isInitialised = true;

            _taskRunner.Run(() => Initialise());
        }

        /// <summary>
        /// Does not reload by itself. It only makes the next ViewAppeared run Initialise again.
        /// </summary>
        public void Refresh()
        {
            _isInitialised = false;
        }

        /// <summary>
        /// Runs off the main thread through ITaskRunner. Appointment items are applied later on the
        /// main thread, so they can arrive after IsLoading has gone back to false.
        /// </summary>
        private async Task Initialise()
        {
            // Runs before the login check, so a logged-out user can still see the survey prompt.
            SetSurveyPrompt();

            // A logged-out user gets no header, and no appointment or diary calls are made.
            if (_userService.UserModel.IsLoggedIn == false)
            {
                ShowHeaderView = false;
                return;
            }

            try
            {
                IsLoading = true;

                // Must run before SetAvailabilityPrompt, because it sets _hasLiveNonAVProperties,
                // which that method checks.
                await ShowUpcomingAppointments();

                await SetAvailabilityPrompt();

                // Only ever sets the header to true. If SetShowHeaderView is false, ShowHeaderView
                // keeps whatever value it already had.
                if (SetShowHeaderView)
                {
                    ShowHeaderView = true;
                }
            }
            finally
            {
                // Clears the spinner even when a call throws. Both awaited calls also catch their
                // own exceptions.
                IsLoading = false;
            }
        }

        private async Task ShowUpcomingAppointments()
        {
            try
            {
                // Both error paths end in a return, so a failed call leaves the items, header text
                // and availability flag as they were.
                ApiResponse<GraphQLResponse<Data>> response = await _graphQLService.GetAppointmentsData();

                // The error is tracked only when the response carries an exception object.
                if (response.HasErrors())
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Home, $"{nameof(HomeHeaderViewModel)}.{nameof(ShowUpcomingAppointments)}", ResponseTag, AppGlobals.ToDictionary());
                    }

                    return;
                }

                // True if at least one of the user's properties passes CheckLiveNonAvProperty.
                // With an empty property list, Any gives false.
                _hasLiveNonAVProperties =
                    response.Content.Data.User.Properties.Nodes.Any(x => CheckLiveNonAvProperty(x));

                // The property setters and the collection change notify the UI, so they are
                // applied on the main thread rather than on the loading task.
                _taskRunner.BeginInvokeOnMainThread(() =>
                {
                    PopulateAppointmentsData(response);
                });
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.Home, $"{nameof(HomeHeaderViewModel)}.{nameof(ShowUpcomingAppointments)}", ResponseTag, AppGlobals.ToDictionary());
            }
        }

        private void PopulateAppointmentsData(ApiResponse<GraphQLResponse<Data>> response)
        {
            // The initials come from the full name, while the greeting uses only the forename.
            UserInitials = response.Content.Data.User.Contact.Fullname.GetInitials();
            HeaderText = $"Hey {response.Content.Data.User.Contact.Forename} 👋";
            var items = new List<HomeHeaderItemViewModel>();
            // Upcoming appointments and requested appointments are merged into one list and then
            // sorted by start time, earliest first. For example, a requested appointment on Monday
            // is shown above an upcoming one on Friday.
            items.AddRange(ConvertAppointmentsResponse(response.Content.Data.User.UpcomingAppointments.Edges));
            items.AddRange(ConvertAppointmentsResponse(response.Content.Data.User.RequestedAppointments.Edges));
            Items.Clear();
            Items.AddRange(items.OrderBy(x => x.DateTime));
            // The list of converted items is sorted and copied into Items before HasItems is set,
            // so HasItems matches what is bound.
            HasItems = Items.Any();

            // Sent after the header data is set, so home page subscribers can refresh against the
            // new data.
            _appMessagingCenter.PublishRefreshBuyersHomePageMessage(this);
        }

        private IEnumerable<HomeHeaderItemViewModel> ConvertAppointmentsResponse(List<Edge> appointmentEdges)
        {
            // Resolved from the container on every call, not injected through the constructor.
            var dateFormatter = IoC.Container.Get<IDateFormatter>();
            var items = new List<HomeHeaderItemViewModel>();
            foreach (var node in appointmentEdges.Select(x => x.Node))
            {
                AppointmentType type = AppointmentTypeHelper.GetType(node.Typename);
                AppointmentStatus status = AppointmentStatusHelper.GetStatus(type, node.Status);
                // Only four statuses are shown: Confirmed, Pending, ReschedulePendingConfirmation
                // and RescheduleRequested. Any other status, including cancelled or completed
                // ones, is skipped.
                if (status != AppointmentStatus.Confirmed && status != AppointmentStatus.Pending &&
                    status != AppointmentStatus.ReschedulePendingConfirmation && status != AppointmentStatus.RescheduleRequested)
                {
                    continue;
                }

                var item = new HomeHeaderItemViewModel()
                {
                    StatusPill = AppointmentStatusHelper.GetStatusPill(type, status),
                    DateTimeText = dateFormatter.ToString(node.StartTime, DateTimeFormat.ddd_Do_MMM_YYYY_HHmm),
                    DateTime = node.StartTime,
                    Address = node.Property.Address.FullAddress,
                    AppointmentType = type,
                    AppointmentId = node.Id
                };
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// A property counts only when it is not accompanied viewing, its last completed action
        /// maps to a workflow step type, and the rules service calls that step live. An unmapped
        /// action gives false.
        /// </summary>
        private bool CheckLiveNonAvProperty(PropertyNode property)
        {
            if (property.AccompaniedViewing)
            {
                return false;
            }

            var stepType = _workflowStepTypeRulesService.GetStepType(property.LastActionCompleted);
            if (stepType == null)
            {
                return false;
            }

            return _workflowStepTypeRulesService.IsLive(stepType.Value);
        }

        /// <summary>
        /// The prompt is shown only if it has not been dismissed, the user has a live non-AV
        /// property, and the diary holds no availability rules for the next two months. The method
        /// only ever sets ShowAvailabilityPrompt to true.
        /// </summary>
        private async Task SetAvailabilityPrompt()
        {
            // Written by DismissAvailability. Once stored, the diary call is never made again.
            if (_cacheStorageService.Get<bool>("User.HasDismissedAvailabilityPrompt"))
            {
                return;
            }

            if (_hasLiveNonAVProperties == false)
            {
                return;
            }

            try
            {
                // The window runs from today to today plus two calendar months. The time of day in
                // each bound is fixed text in the format string, not taken from the clock.
                var response = await _diaryService.GetDiaryInformation(DiaryServiceOptionsHelper.UserTaskJson, DateTime.Today.ToString("yyyy-MM-ddT02:00:00.000Z"), DateTime.Today.AddMonths(2).ToString("yyyy-MM-ddT23:00:00.000Z"),false);
                if (!response.IsSuccessStatusCode)
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Home, $"{nameof(HomeHeaderViewModel)}.{nameof(SetAvailabilityPrompt)}", ResponseTag, AppGlobals.ToDictionary());
                    }

                    return;
                }

                    
                // An empty rules list means the user has not set any availability, which is the
                // only case that shows the prompt.
                if (response.Content.Rules.Any() == false)
                {
                    _eventTrackerService.TrackEvent("DiaryAvailabilityPromptDisplayed");

                    ShowAvailabilityPrompt = true;
                }
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.Home, $"{nameof(HomeHeaderViewModel)}.{nameof(SetAvailabilityPrompt)}", ResponseTag, AppGlobals.ToDictionary());
            }
        }

        #region button actions
        private async Task NavigateToAccount()
        {
            await _navigationService.Navigate<AccountHomeViewModel>();
        }

        /// <summary>
        /// Passes the appointment type and id under their property names as the parameter keys;
        /// AppointmentDetailsViewModel reads them by those keys.
        /// </summary>
        private async Task NavigateToItem(HomeHeaderItemViewModel item)
        {
            _eventTrackerService.TrackEvent("Home_OpenHeaderAppointment");
            var param = new Dictionary<string, object>
            {
                {nameof(AppointmentType), item.AppointmentType},
                {nameof(AppointmentDetailsViewModel.AppointmentId), item.AppointmentId}
            };
            await _navigationService.Navigate<AppointmentDetailsViewModel>(param);
        }

        private async Task NavigateToAvailability()
        {
            // Hides the prompt for this session only. Unlike DismissAvailability, it stores no
            // cache flag, so the prompt can show again on the next load.
            ShowAvailabilityPrompt = false;
            await _navigationService.Navigate<AvailabilityListViewModel>();
        }

        private async Task NavigateToMortgage()
        {
            // The keys are the names of the Constants.HomePage members, which ModalWebViewModel
            // looks up.
            var param = new Dictionary<string, object>
            {
                {nameof(Constants.HomePage.PageTitle), "Find the right mortgage deal"},
                {nameof(Constants.HomePage.Url), _urlProvider.WebsiteMortgageService}
            };

            _eventTrackerService.TrackEvent("Home_Tap_MortgageService");
            await _navigationService.Navigate<ModalWebViewModel>(param);
        }

        private void DismissAvailability()
        {
            ShowAvailabilityPrompt = false;

            _eventTrackerService.TrackEvent("DiaryAvailabilityPromptDismissed");
            // Stores the dismissal, which makes SetAvailabilityPrompt return early on every later
            // load.
            _cacheStorageService.Add("User.HasDismissedAvailabilityPrompt", true);
        }

        /// <summary>
        /// Requires a non-empty survey URL and no stored dismissal. It never sets the prompt back
        /// to false.
        /// </summary>
        private void SetSurveyPrompt()
        {
            if (!string.IsNullOrEmpty(_siteConfig.HomePageSurveyUrl)
                && !_cacheStorageService.Get<bool>("User.HasDismissedSurveyPrompt"))
            {
                ShowSurveyPrompt = true;
            }
        }

        private void DismissSurvey()
        {
            _eventTrackerService.TrackEvent("Home_SurveyDismissed");
            ShowSurveyPrompt = false;
            _cacheStorageService.Add("User.HasDismissedSurveyPrompt", true);
        }

        private async Task NavigateToSurvey()
        {
            _eventTrackerService.TrackEvent("Home_SurveyOpened");
            // Hides the prompt but stores no flag, so it returns on the next Initialise while the
            // survey URL is set.
            ShowSurveyPrompt = false;
            var param = new Dictionary<string, object>
            {
                {nameof(Constants.HomePage.Url), _siteConfig.HomePageSurveyUrl},
                {nameof(Constants.HomePage.PageTitle), "Join Feedback Group"},
                { nameof(Constants.HomePage.EnableNativeLinkRedirection), true }
            };
            await _navigationService.Navigate<NativeWebViewModel>(param);
        }

        #endregion
    }
    
    /// <summary>
    /// One appointment row in the header. DateTime is used for sorting, and DateTimeText is the
    /// formatted text shown; AppointmentType and AppointmentId are passed on to the details screen.
    /// </summary>
    public class HomeHeaderItemViewModel : ObservableObject
    {
        private StatusPillViewModel _statusPill;
        public StatusPillViewModel StatusPill
        {
            get => _statusPill;
            set => SetProperty(ref _statusPill, value);
        }

        private DateTime _dateTime;

        public DateTime DateTime
        {
            get => _dateTime;
            set => SetProperty(ref _dateTime, value);
        }

        private string _dateTimeText;
        public string DateTimeText
        {
            get => _dateTimeText;
            set => SetProperty(ref _dateTimeText, value);
        }
        private string _address;
        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        private AppointmentType _appointmentType;
        public AppointmentType AppointmentType
        {
            get => _appointmentType;
            set => SetProperty(ref _appointmentType, value);
        }

        private int _appointmentId;
        public int AppointmentId
        {
            get => _appointmentId;
            set => SetProperty(ref _appointmentId, value);
        }
    }
}
