/*
 * Base view model for the Xamarin.Forms pages. When a page appears it subscribes to app messages,
 * records connectivity, and starts a background load if the page is not yet initialised. The load
 * calls the overridable LoadPageData and then maps the outcome onto mutually exclusive state flags
 * (initialising, initialised, offline with no data, unexpected error). Properties marked
 * WatchConnection are collected once and their commands re-evaluated whenever connectivity
 * changes. Helpers wrap API calls with busy indicators and send the user to a halt screen when the
 * server returns HTTP 410 Gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NLog;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Refit;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.SiteConfig;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Infrastructure;
using Xamarin.Forms;
using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Shared.Common.ViewModels.Interfaces;
using Dranono.Mobile.Shared.Common.Attributes;

namespace Dranono.Mobile.Core.Common.ViewModels.Base
{
    public class BaseViewModel : ViewModel, IHasPageStates
    {
        private readonly IHttpRequestCancellationTokenManager _cancellationTokenManager = IoC.Container.Get<IHttpRequestCancellationTokenManager>();
        private readonly ICollection<PropertyInfo>            _commandProperties;
        private bool                                          _isOfflineNoData;
        private bool _isOnlineeNoData;
        private bool _isInitialised;
        private bool _isUnexpectedError;

        protected IMessageDialog MessageDialog { get; } = IoC.Container.Get<IMessageDialog>();

        protected IEventTrackerService EventTracker { get; } = IoC.Container.Get<IEventTrackerService>();

        public ISiteConfig SiteConfig { get; } = IoC.Container.Get<ISiteConfig>();

        protected ILogger Logger { get; private set; }

        private bool _isInitialising = true;
        private string _pageTitle;
        private PageState _pageState;
        private bool _isOnline;
        private string _loadingMessage = "Loading...";
        private string _activityTotal;

        private string _openingToastMessage;

        /// <summary>
        /// OverrideConfiguration is virtual and runs from here, before any derived constructor
        /// body, so overrides must not depend on fields that derived constructors set.
        /// </summary>
        public BaseViewModel()
        {
            Logger = LogManager.GetLogger(GetType().FullName);
            RefreshDataCommand = RateLimitCommandWrapper.Create(RefreshData);
            LoginCommand = RateLimitCommandWrapper.Create(RequestLogin);
            // The attribute lookup includes inherited attributes, and the result is cached once
            // for this instance's runtime type.
            _commandProperties = GetType().GetRuntimeProperties()
                .Where(x => x.GetCustomAttributes(typeof(WatchConnectionAttribute), true).Any()).ToList();
            SetConfiguration();
            IsOnline = ServiceGlobals.IsInternetConnected();
        }

        public Command RefreshDataCommand { get; set; }

        public Command LoginCommand { get; set; }

        public Type RedirectDestination { get; set; }

        public Dictionary<string, object> RedirectData { get; set; }

        public virtual void CleanupPage()
        {
        }

        /// <summary>
        /// Every state flag is reset before loading, so a refresh shows the loading state again.
        /// Page views are tracked with an "XF:" prefix on the type name.
        /// </summary>
        private void InitialisePage()
        {
            IsInitialising = true;
            IsUnexpectedError = false;
            IsInitialised = false;
            IsOfflineNoData = false;
            IsOnlineNoData = false;
            LoadingMessage = "Loading...";

            EventTracker.TrackNavigation(PageTitle, $"XF:{GetType().Name}");

            // The load runs on a background task after a 300 ms delay. A throwing LoadPageData is
            // logged and tracked, then treated as a failed load rather than left unhandled.
            Task.Run(async () =>
            {
                await Task.Delay(300);

                var loadedOk = false;
                try
                {
                    loadedOk = await LoadPageData();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    var trackingData = new Dictionary<string, string>
                    {
                        { "TimeStamp", DateTime.Now.ToString() },
                        { "Message", ex.Message }
                    };
                    EventTracker.TrackException(ex, EventAreaTypes.Service, "BaseViewModel.InitialisePage", ex.Message, trackingData);
                }

                // The toast is shown only after SetPageState runs, and on the main thread. It is
                // cleared once shown, so it appears a single time.
                SetPageState(loadedOk);

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!string.IsNullOrEmpty(OpeningToastMessage))
                    {
                        MessageDialog.ShowToast(OpeningToastMessage);
                        OpeningToastMessage = string.Empty;
                    }
                });
      
            }).HandleFault("InitialisePage");
        }
      
        protected virtual void RefreshData()
        {
            try
            {
                InitialisePage();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleUnexpectedError(ex);
            }
        }

        private void RequestLogin()
        {
            Navigator.NavigateToNative<LoginViewModel>();
        }

        /// <summary>
        /// The default implementation sets the state itself and reports success, so InitialisePage
        /// then calls SetPageState(true) a second time.
        /// </summary>
        protected virtual Task<bool> LoadPageData()
        {
            SetPageState(true);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Outcomes traced through the branches: a successful load sets IsInitialised and hides the
        /// loading dialog; a failure while offline sets IsOfflineNoData; a failure while online
        /// sets IsUnexpectedError unless IsOnlineNoData was already set, in which case none of the
        /// three is set. IsInitialising is always cleared.
        /// </summary>
        protected void SetPageState(bool loadedSuccessfully)
        {
            var newInitialisedStatus = false;
            var newOfflineStatus     = false;
            var newErrorStatus       = false;

            if (loadedSuccessfully)
            {
                newInitialisedStatus = true;
                MessageDialog.HideLoadingDialog();
            }
            else if (!IsOnline)
            {
                newOfflineStatus = true;
            }
            else if (!IsOnlineNoData)
            {
                newErrorStatus = true;
            }

            IsInitialising   = false;
            IsOfflineNoData  = newOfflineStatus;
            IsUnexpectedError = newErrorStatus;
            IsInitialised    = newInitialisedStatus;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            OnPageAppearing();
        }

        /// <summary>
        /// Connectivity status is pushed before the load starts, so watched commands are up to
        /// date. A page that is already initialised does not reload when it reappears; RefreshData
        /// forces a reload.
        /// </summary>
        public virtual void OnPageAppearing()
        {
            try
            {
                LoadingMessage = "Loading...";
                var isConnected = ServiceGlobals.IsInternetConnected();
                MessagingCenter.Subscribe<string>(this, "AppEnteringBackground", OnEnteringBackground);
                MessagingCenter.Subscribe<string>(this, "AppReturningToForeground", OnReturningToForeground);

                var weakSelf = new WeakReference(this);
                // Unsubscribing first prevents a second handler when the page appears again
                // without having disappeared.
                MessagingCenter.Unsubscribe<object>(this, "ConnectivityChanged");
                MessagingCenter.Subscribe<object>(this, "ConnectivityChanged", (sender) =>
                {
                    ConnectivityChanged(weakSelf);
                });

                UpdateConnectivityStatus(weakSelf, isConnected);

                if (!IsInitialised)
                {
                    InitialisePage();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleUnexpectedError(ex);
            }
        }

        public virtual void OnReturningToForeground(string timeStamp) {}

        public virtual void OnEnteringBackground(string timeStamp) { }

        protected void SetConfiguration()
        {
            try
            {
                OverrideConfiguration();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleUnexpectedError(ex);
            }
        }

        protected virtual void OverrideConfiguration()
        {
            
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            OnPageDisappearing();
        }

        /// <summary>
        /// Removes all three subscriptions added in OnPageAppearing.
        /// </summary>
        public virtual void OnPageDisappearing()
        {
            MessagingCenter.Unsubscribe<object>(this, "ConnectivityChanged");
            MessagingCenter.Unsubscribe<string>(this, "AppEnteringBackground");
            MessagingCenter.Unsubscribe<string>(this, "AppReturningToForeground");
        }


        protected virtual void ConnectivityChanged(WeakReference weakSelf)
        {
            UpdateConnectivityStatus(weakSelf, ServiceGlobals.IsInternetConnected());
        }

        /// <summary>
        /// Returns without doing anything if the referenced view model has been collected or is not
        /// a BaseViewModel. The hook OnConnectivityChanged runs on the calling thread, while
        /// IsOnline is updated later on the main thread.
        /// </summary>
        private void UpdateConnectivityStatus(WeakReference weakSelf, bool isConnected)
        {
            if (!weakSelf.IsAlive)
            {
                return;
            }

            var viewModel = weakSelf.Target as BaseViewModel;

            if (viewModel == null)
            {
                return;
            }

            Logger.Debug("UpdateConnectivityStatus - isConnected: {0}", isConnected);
            viewModel.ChangeCanExecuteOffline(isConnected);
            OnConnectivityChanged(isConnected);
        }

        protected virtual void OnConnectivityChanged(bool isConnected)
        {
            // Do nothing
        }

        /// <summary>
        /// The update is queued on the main thread. ChangeCanExecute on each watched Command makes
        /// bound controls query their CanExecute again against the new IsOnline. Watched properties
        /// that are not Command are skipped.
        /// </summary>
        private void ChangeCanExecuteOffline(bool isConnected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsOnline = isConnected;
                foreach (var commandProperty in _commandProperties)
                {
                    var command = commandProperty.GetValue(this, null) as Command;
                    command?.ChangeCanExecute();
                }
            });
        }

        /// <summary>
        /// Marks the current page busy only for the duration of the task. The finally block clears
        /// the flag even when the task throws.
        /// </summary>
        protected async Task<T> IndicateActivityDuringTask<T>(Task<T> task)
        {
            var page = Navigator.GetCurrentPage();

            try
            {
                if (page != null)
                {
                    page.IsBusy = true;
                }

                var response = await task;

                return response;
            }
            finally
            {
                if (page != null)
                {
                    page.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// The optional loading dialog and the page busy flag are both undone in finally. The 410
        /// check runs only when the task returns a response, not when it throws.
        /// </summary>
        protected async Task<ApiResponse<T>> IndicateActivityDuringTask<T>(Task<ApiResponse<T>> task, bool withLoadingDialog = false)
        {
            var page = Navigator.GetCurrentPage();

            ApiResponse<T> response;
            try
            {
                if (withLoadingDialog)
                {
                    MessageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.None);
                }

                if (page != null)
                {
                    page.IsBusy = true;
                }

                response = await task;
            }
            finally
            {
                if (withLoadingDialog)
                {
                    MessageDialog.HideLoadingDialog();
                }

                if (page != null)
                {
                    page.IsBusy = false;
                }
            }
            
            CheckForIncompatibleEndpoint(response);

            return response;
        }

        /// <summary>
        /// Only HTTP 410 Gone triggers navigation to the halt screen, with the end reason
        /// AppBelowMinimumVersion; the method returns true so callers can stop processing. Any
        /// other status returns false.
        /// </summary>
        protected static bool CheckForIncompatibleEndpoint(HttpStatusCode statusCode)
        {
            if (statusCode != HttpStatusCode.Gone) 
                return false;
            
            var data = new Dictionary<string, object>
            {
                { "EndReason", InitializeEndReason.AppBelowMinimumVersion }
            };
            
            Navigator.NavigateToNative<InitializationHaltedViewModel>(data);
            return true;
        }

        /// <summary>
        /// A missing status code becomes default(HttpStatusCode), which is not Gone, so the check
        /// returns false.
        /// </summary>
        protected static bool CheckForIncompatibleEndpoint<T>(ApiResponse<T> response)
        {
            return CheckForIncompatibleEndpoint(response.StatusCode ?? default);
        }

        protected Guid? CurrentPageId { get; set; }

        /// <summary>
        /// Clears IsInitialising on the view model bound to the page currently shown, which need
        /// not be this instance, and then cancels every tracked HTTP request. Any exception is
        /// passed to ErrorHandler.
        /// </summary>
        public virtual void CancelTasks()
        {
            try
            {
                // prevent leaving the page in loading state
                if (Navigator.GetCurrentPage() is BasePage page)
                {
                    if (page.BindingContext is BaseViewModel vm)
                    {
                        vm.IsInitialising = false;
                    }
                }

                _cancellationTokenManager.CancellAllRequests();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleUnexpectedError(ex);
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { this.RaiseAndUpdate(ref _pageTitle, value); }
        }

        public PageState PageState
        {
            get { return _pageState; }
            set { this.RaiseAndUpdate(ref _pageState, value); }
        }

        public bool IsInitialising
        {
            get { return _isInitialising; }
            set { this.RaiseAndUpdate(ref _isInitialising, value); }
        }

        public bool IsOfflineNoData
        {
            get { return _isOfflineNoData; }
            set { this.RaiseAndUpdate(ref _isOfflineNoData, value); }
        }

        public bool IsOnlineNoData
        {
            get { return _isOnlineeNoData; }
            set { this.RaiseAndUpdate(ref _isOnlineeNoData, value); }
        }

        public bool IsInitialised
        {
            get { return _isInitialised; }
            set { this.RaiseAndUpdate(ref _isInitialised, value); }
        }

        public bool IsUnexpectedError
        {
            get { return _isUnexpectedError; }
            set { this.RaiseAndUpdate(ref _isUnexpectedError, value); }
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            set { this.RaiseAndUpdate(ref _isOnline, value); }
        }

        public string LoadingMessage
        {
            get { return _loadingMessage; }
            set { this.RaiseAndUpdate(ref _loadingMessage, value); }
        }

        public string ActivityTotal
        {
            get { return _activityTotal; }
            set
            {
                // A total of "0" is stored as an empty string, so a value such as "3" shows while
                // zero shows nothing.
                value = value == "0" ? string.Empty : value;
                this.RaiseAndUpdate(ref _activityTotal, value);
            }
        }

        /// <summary>
        /// The toast call is made from a thread-pool task, and the returned task completes once
        /// that call returns.
        /// </summary>
        protected async Task ShowToastMessageAsync(string text, int seconds)
        {
            await Task.Run(() =>
            {
                MessageDialog.ShowToast(text, TimeSpan.FromSeconds(seconds));
            });
        }

        protected virtual bool MustBeOnlineToExecute()
        {
            return IsOnline;
        }

        /// <summary>
        /// Overload for parameterised commands. The argument is ignored and, like the parameterless
        /// version, it depends only on IsOnline.
        /// </summary>
        protected virtual bool MustBeOnlineToExecute(object obj)
        {
            return IsOnline;
        }

        public string OpeningToastMessage
        {
            get { return _openingToastMessage; }
            set { this.RaiseAndUpdate(ref _openingToastMessage, value); }
        }

        /// <summary>
        /// Forwards to ErrorHandler.HandleServiceException with the same arguments.
        /// </summary>
        [Obsolete("This method is obsolete, please use ErrorHandler.HandleServiceException")]
        protected void HandleServiceException(Exception ex, string toastMessage = "")
        {
            ErrorHandler.HandleServiceException(ex, toastMessage);
        }
    }
}
