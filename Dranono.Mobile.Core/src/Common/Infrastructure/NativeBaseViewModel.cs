/*
 * Base view model for the MvvmCross screens: it resolves the shared services from the container,
 * copies navigation data onto its own properties, and turns lifecycle events into analytics,
 * toasts, connectivity state and a loading overlay. The navigation service's NavigationData is
 * copied by reflection onto matching properties during Prepare. Start then records the page view,
 * shows any pending opening toast, seeds IsOnline and subscribes to connectivity messages.
 * ViewAppearing and ViewDisappearing attach and detach a listener on InitializeTask so that the
 * loading dialog is hidden once initialisation completes. Helpers for error tracking, loading
 * dialogs and change notification are shared with subclasses.
 */
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.SiteConfig;
using Refit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

using Dranono.Mobile.Shared.Common.Helpers;
namespace Dranono.Mobile.Core.Common.ViewModels.Base
{
    /// <summary>
    /// The navigation parameter type is a string-keyed dictionary and the close result is an
    /// untyped object, which is why NavigateBackWithResult accepts any value.
    /// </summary>
    public abstract class NativeBaseViewModel : MvxViewModel<IDictionary<string, object>, object>
    {
        protected readonly INavigationService _navigationService;
        protected readonly IMvxLog _logger;
        protected readonly IMessageDialog _messageDialog;
        protected readonly IAppMessagingCenter _appMessagingCenter;
        protected readonly IConnectivityService _connectivityService;
        protected readonly IEventTrackerService _eventTrackerService;
        protected readonly IDeviceService _deviceService;
        protected readonly IUrlProvider _urlProvider;
        /// <summary>
        /// Passed to NavigateToHome, so a subclass sets it to choose whether going home also clears
        /// the navigation stack.
        /// </summary>
        protected bool ClearStackOnNavigation;

        /// <summary>
        /// These command properties are expression-bodied, so each read builds a new command
        /// instance rather than returning a cached one.
        /// </summary>
        public IMvxCommand NavigateToHomeCommand => new MvxAsyncCommand(NavigateToHome);

        public IMvxCommand NavigateBackCommand => new MvxCommand(NavigateBack);

        public IMvxAsyncCommand CloseViewCommand => new MvxAsyncCommand(Close);

        /// <summary>
        /// Closes this view model and hands the command parameter back as the navigation result;
        /// Close passes null instead.
        /// </summary>
        public IMvxAsyncCommand<object> NavigateBackWithResultCommand => new MvxAsyncCommand<object>(async param => await NavigateBackWithResult(param));

        private void NavigateBack()
        {
            _navigationService.GoBackView();
        }

        private async Task Close()
        {
            await _navigationService.Close(this, null);
        }

        protected async Task NavigateBackWithResult(object result)
        {
            await _navigationService.Close(this, result);
        }

        protected async Task NavigateToHome()
        {
            await _navigationService.NavigateToHome(ClearStackOnNavigation);
        }

        /// <summary>
        /// The toast and the back navigation run in opposite orders by platform: on iOS the views
        /// are popped first and the toast follows, while elsewhere the toast is shown before
        /// popping. Each toast lasts three seconds.
        /// </summary>
        protected void NavigateBackWithToastMessage(string message, int numberOfViews = 1)
        {
            if (_deviceService.IsiOS())
            {
                _navigationService.GoBackView(numberOfViews);
                _messageDialog.ShowToast(message, TimeSpan.FromSeconds(3));
            }
            else
            {
                _messageDialog.ShowToast(message, TimeSpan.FromSeconds(3));
                _navigationService.GoBackView(numberOfViews);
            }
        }

        /// <summary>
        /// Each Resolve here needs its service already registered in the MvvmCross container before
        /// any derived view model is built. The logger is created for the runtime subclass type,
        /// not for this base type.
        /// </summary>
        protected NativeBaseViewModel()
        {
            _navigationService = Mvx.IoCProvider.Resolve<INavigationService>();
            var logProvider = Mvx.IoCProvider.Resolve<IMvxLogProvider>();
            _logger = logProvider.GetLogFor(GetType());
            _messageDialog = Mvx.IoCProvider.Resolve<IMessageDialog>();
            _appMessagingCenter = Mvx.IoCProvider.Resolve<IAppMessagingCenter>();
            _connectivityService = Mvx.IoCProvider.Resolve<IConnectivityService>();
            _eventTrackerService = Mvx.IoCProvider.Resolve<IEventTrackerService>();
            _deviceService = Mvx.IoCProvider.Resolve<IDeviceService>();
            _urlProvider = Mvx.IoCProvider.Resolve<IUrlProvider>();
        }

        /// <summary>
        /// This property initializer runs before the constructor body, so ISiteConfig must be
        /// registered at the same point as the services above.
        /// </summary>
        public ISiteConfig SiteConfig { get; } = Mvx.IoCProvider.Resolve<ISiteConfig>();

        /// <summary>
        /// Reads the shared NavigationData from the navigation service rather than an argument, and
        /// copies it onto properties before base.Prepare runs.
        /// </summary>
        public override void Prepare()
        {
            var data = _navigationService.NavigationData;
            if (data != null)
            {
                PopulateViewModel(this, data);
            }
            base.Prepare();
        }

        /// <summary>
        /// The dictionary argument is ignored; the parameterless Prepare reads the same kind of
        /// data from the navigation service.
        /// </summary>
        public override void Prepare(IDictionary<string, object> parameter)
        {
            Prepare();
        }

        /// <summary>
        /// Starts true so bindings treat the screen as loading until IsInitialised is set to true.
        /// </summary>
        private bool _isInitialising = true;

        /// <summary>
        /// PageTitle is read here, so any title set in Prepare or through navigation data is what
        /// gets tracked. The opening toast is cleared after it is shown, so it appears only once
        /// per instance.
        /// </summary>
        public override void Start()
        {
            _eventTrackerService.TrackNavigation(PageTitle, GetType().Name);

            if (!string.IsNullOrEmpty(OpeningToastMessage))
            {
                _messageDialog.ShowToast(OpeningToastMessage);
                OpeningToastMessage = string.Empty;
            }

            IsOnline = _connectivityService.IsInternetConnected();

            _appMessagingCenter.SubscribeToConnectivityChangedMessage(this,
                HandleConnectivityChangedMessage);

            base.Start();
        }

        /// <summary>
        /// The handler is attached before the completion check. If initialisation finishes during
        /// base.ViewAppearing, the check then sees it complete and no dialog is shown.
        /// </summary>
        public override void ViewAppearing()
        {
            InitializeTask.PropertyChanged += InitializeTask_PropertyChanged;

            base.ViewAppearing();

            // The dialog uses an empty message and no mask. Setting DisableLoadingIndicator
            // suppresses it even while initialisation is still running.
            if (InitializeTask.IsNotCompleted && !DisableLoadingIndicator)
            {
                _messageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.None);
            }
        }

        /// <summary>
        /// Completion can be reported off the UI thread, so hiding the dialog is marshalled onto
        /// the main thread.
        /// </summary>
        private void InitializeTask_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsCompleted"))
            {
                _deviceService.BeginInvokeOnMainThread(()=>
                {
                    _messageDialog.HideLoadingDialog();
                });
            }
        }


        /// <summary>
        /// Detaching the handler and hiding the dialog here stop a dialog from staying visible over
        /// the next screen.
        /// </summary>
        public override void ViewDisappearing()
        {
            InitializeTask.PropertyChanged -= InitializeTask_PropertyChanged;

            _messageDialog.HideLoadingDialog();

            base.ViewDisappearing();
        }

        /// <summary>
        /// Each key is matched to a property by exact, case-sensitive name. Keys with no matching
        /// property are ignored. A non-null value is assigned only when its runtime type fits the
        /// property type; for example, a string value given for an int property is skipped.
        /// </summary>
        private static void PopulateViewModel(NativeBaseViewModel viewModel, IDictionary<string, object> data)
        {
            var runtimeProps = viewModel.GetType().GetRuntimeProperties();

            foreach (var key in data.Keys)
            {
                // The property sequence is turned into a list again for each key, so the search is
                // linear in the number of properties.
                var prop = runtimeProps.ToList().FirstOrDefault(x => x.Name == key);
                if (prop != null)
                {
                    var propType = prop.PropertyType.GetTypeInfo();
                    var value = data[key];
                    // A null value is written only when the property type passes one of the two
                    // checks below; otherwise the property keeps its current value.
                    if (value == null)
                    {
                        if (propType.IsClass)
                        {
                            prop.SetValue(viewModel, null);
                        }
                        else if (propType.IsGenericType && typeof(Nullable<>).GetTypeInfo().IsAssignableFrom(propType))
                        {
                            prop.SetValue(viewModel, null);
                        }
                    }
                    else
                    {
                        var valueType = value.GetType().GetTypeInfo();
                        if (propType.IsAssignableFrom(valueType))
                        {
                            prop.SetValue(viewModel, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog is shown with a black mask before the task is awaited and is hidden in
        /// finally, so it closes even when the task faults. The exception still reaches the caller.
        /// </summary>
        protected async Task<T> ExecuteWithLoadingIndicator<T>(Task<T> action, string message = "")
        {
            try
            {
                _messageDialog.ShowLoadingDialog(message, MessageDialogMaskType.Black);
                return await action;
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Nothing is tracked when the response is null or when FailedException yields no
        /// exception.
        /// </summary>
        protected void TrackUnexpectedApiResponse<T>(ApiResponse<T> response, Dictionary<string, string> additionalDetails = null)
        {
            var exception = response?.FailedException();

            if (exception == null)
                return;
            
            TrackHandlerException(exception, TrackedErrorTypes.UnexpectedApiResponse, additionalDetails);
        }

        /// <summary>
        /// The caller's dictionary is filled in place. Because Dictionary.Add throws on a duplicate
        /// key, it must not already contain "Env" or "Details". A null details string is recorded
        /// as "None".
        /// </summary>
        protected void TrackHandlerException(Exception ex, string details, Dictionary<string, string> additionalData = null)
        {
            if (additionalData == null)
                additionalData = new Dictionary<string, string>();

            var exceptionData = details ?? "None";
            additionalData.Add("Env", $"Connections: {GetConnectionDetails()}");
            additionalData.Add("Details", exceptionData);
            _eventTrackerService.TrackException(ex, additionalData);
        }

        /// <summary>
        /// Each connection type is followed by a comma, so two types A and B give "A,B," and no
        /// connection types give an empty string.
        /// </summary>
        protected string GetConnectionDetails()
        {
            var sb = new StringBuilder();
            var connectionTypes = _connectivityService.GetConnectionTypes();
            foreach (var connection in connectionTypes)
            {
                sb.AppendFormat("{0},", connection);
            }

            return sb.ToString();
        }

        private bool _isOnline;
        private string _pageTitle;
        /// <summary>
        /// A null message is ignored. Otherwise IsOnline is updated before the virtual hook runs,
        /// so overrides see the new value.
        /// </summary>
        private void HandleConnectivityChangedMessage(Core.Common.Infrastructure.AppMessages.ConnectivityChangedMessage obj)
        {
            if (obj != null)
            {
                IsOnline = obj.IsOnline;
                HandleConnectivityChanged(obj.IsOnline);
            }
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            set { RaiseAndUpdate(ref _isOnline, value); }
        }

        protected virtual void HandleConnectivityChanged(bool isOnline)
        {
            if (isOnline)
            {
                _logger.Debug("HandleConnectivityChanged - Online");
            }
            else
            {
                _logger.Debug("HandleConnectivityChanged - OFFLINE");
            }
        }

        /// <summary>
        /// The field is assigned and notification is raised even when the value is unchanged. The
        /// property name comes from the calling member through CallerMemberName.
        /// </summary>
        protected void RaiseAndUpdate<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Unlike Resolve in the constructor, this returns null for an unregistered service instead
        /// of failing.
        /// </summary>
        protected T TryResolve<T>() where T : class
        {
            var result = Mvx.IoCProvider.TryResolve<T>(out var service);
            if (!result)
            {
                return null; // Application is in an unstable state so allow a caller to null check and proceed
            }

            return service;
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; RaisePropertyChanged();}
        }



        private string _privatePageTitle;
        public string PrivatePageTitle
        {
            get { return _privatePageTitle; }
            set { _privatePageTitle = value; RaisePropertyChanged(); }
        }

        private string _openingToastMessage;
        public string OpeningToastMessage
        {
            get { return _openingToastMessage; }
            set
            {
                RaiseAndUpdate(ref _openingToastMessage, value);
            }
        }

        public bool IsInitialising
        {
            get { return _isInitialising; }
            set { _isInitialising = value; RaisePropertyChanged(); }
        }

        private bool _isInitialised;
        public bool IsInitialised
        {
            get { return _isInitialised; }
            // Setting IsInitialised also sets IsInitialising to its inverse, so setting true turns
            // the loading flag off.
            set { IsInitialising = !value; _isInitialised = value; RaisePropertyChanged(); }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; RaisePropertyChanged(); }
        }

        private bool _isLoadingMore;
        public bool IsLoadingMore
        {
            get { return _isLoadingMore; }
            set { _isLoadingMore = value; RaisePropertyChanged(); }
        }

        private bool _disableLoadingIndicator;
        public bool DisableLoadingIndicator
        {
            get { return _disableLoadingIndicator; }
            set { _disableLoadingIndicator = value; RaisePropertyChanged(); }
        }


        public Dictionary<string, string> AnalyticsTrackingData { get; set; }

        private bool _isHomepage;

        public bool IsHomepage
        {
            get => _isHomepage;
            set
            {
                _isHomepage = value;
                this.RaisePropertyChanged();
            }
        }
    }
}
