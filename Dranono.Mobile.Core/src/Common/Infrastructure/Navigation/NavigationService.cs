using MvvmCross.ViewModels;
using Dranono.Mobile.Core.ViewRegistration;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using MvvmCross.Navigation;
using Dranono.Mobile.Core.Common.Helpers;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    // Problem with Indexer and in not implemented
    // https://github.com/MvvmCross/MvvmCross/issues/2791
    // This is so we can hang on to a ViewModels data that it passed in to it.
    // Needed so when and error it thrown we can recall the view model with the same data it was initialsed with

    public class NavigationService : INavigationService
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly INavigationStackSupport _navigationStackSupport;
        private readonly IDeviceService _deviceService;

        #region navigation data

        /// <summary>
        /// Each navigate call replaces this with its own dictionary or null, so it holds only the
        /// data of the most recent navigation plus any redirect keys added below.
        /// </summary>
        public IDictionary<string, object> NavigationData { get; set; }

        #endregion

        /// <summary>
        /// When true, every login check in this class is skipped and navigation goes straight to
        /// the requested target.
        /// </summary>
        public bool IgnoreLoginRequired { get; set; } // Hack to make navigate to login viewmodel not loop when login now checks the are using the right app

        public NavigationService(IMvxNavigationService navigationService, INavigationStackSupport navigationStackSupport, IDeviceService deviceService)
        {
            _navigationService = navigationService;
            _navigationStackSupport = navigationStackSupport;
            _deviceService = deviceService;
        }

        /// <summary>
        /// Returns the stack index of the type, or -1 when it is absent or does not derive from
        /// MvxViewModel; in that case the stack is not consulted.
        /// </summary>
        public int PositionOfViewModelInStack(Type viewModelType)
        {
            int stackIndex = -1;
            if (viewModelType.IsSubclassOf(typeof(MvxViewModel)))
            {
                stackIndex = _navigationStackSupport.IndexOfViewModelInStack(viewModelType);
            }

            return stackIndex;
        }

        /// <summary>
        /// Top means the last index: with a depth of 3 the type must be at index 2. With a depth of
        /// 0, depth minus one is -1, so the first test is what stops an absent type from matching.
        /// </summary>
        public bool IsViewModelTopOfStack(Type viewModelType)
        {
            return PositionOfViewModelInStack(viewModelType) != -1
                && PositionOfViewModelInStack(viewModelType) == DepthOfNavigationStack() - 1;
        }

        public int DepthOfNavigationStack()
        {
            return _navigationStackSupport.DepthOfNavigationStack();
        }

        public bool ViewModelInNavigationStack(Type viewModelType)
        {
            return !(PositionOfViewModelInStack(viewModelType) == -1);
        }

        public async Task Close(IMvxViewModel dialogViewModel)
        {
            await _navigationService.Close(dialogViewModel);
        }

        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            return await _navigationService.Close(viewModel, result, cancellationToken);
        }

        public async Task NavigateFromDialog(string url, NativeBaseViewModel dialogViewModel, IDictionary<string, object> data = null)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentNullException("url");
            }

            await _navigationService.Close(dialogViewModel);

            // Needed so flows that continue from dialogs that take dynamic input such as DynamicAlertDialog don't instantly get back their data
            // which would then trigger their callback twice
            NavigationData = data;
            // End of Needed so flows that continue from dialogs that take dynamic input such as DynamicAlertDialog don't instantly get back their data

            if (url.StartsWith("pba://xf/", StringComparison.Ordinal))
            {
                string viewModelName = url.Substring(9);

                Dictionary<Type, Type> mapping = ViewRegistration.ViewRegistration.GetViewModelsToViewsMapping();

                // SingleOrDefault throws if two mapped view model types share the name and returns
                // null if none does.
                Type viewModelType = mapping.Keys.SingleOrDefault(k => k.Name.Equals(viewModelName, StringComparison.Ordinal));

                if(viewModelType != null)
                {
                    // Runs before navigating so the redirect keys are already in data, which is
                    // also NavigationData, when the target view model starts.
                    CheckForAndApplyPassThroughData(data, mapping);
                    await _navigationService.Navigate(viewModelType);
                }                
            }
            else
            {
                // Other URLs go to MvvmCross with the dictionary as the navigation parameter.
                await _navigationService.Navigate<IDictionary<string, object>>(url, data);
            }
        }

        /// <summary>
        /// Navigates to the given instance after closing the dialog; no demo-mode or login check is
        /// applied.
        /// </summary>
        public async Task NavigateFromDialog<T>(T viewModel, NativeBaseViewModel dialogViewModel, IDictionary<string, object> data = null) where T : IMvxViewModel
        {
            await _navigationService.Close(dialogViewModel);

            // Needed so flows that continue from dialogs that take dynamic input such as DynamicAlertDialog don't instantly get back their data
            // which would then trigger their callback twice
            NavigationData = data;
            // End of Needed so flows that continue from dialogs that take dynamic input such as DynamicAlertDialog don't instantly get back their data

            await _navigationService.Navigate(viewModel);
        }

        /// <summary>
        /// Unlike the overloads above, this goes through Navigate&lt;T&gt;, so the demo-mode and
        /// login checks apply and NavigationData is set there.
        /// </summary>
        public async Task NavigateFromDialog<T>(NativeBaseViewModel dialogViewModel, IDictionary<string, object> data = null) where T : IMvxViewModel
        {
            await _navigationService.Close(dialogViewModel);

            await Navigate<T>(data);
        }

        /// <summary>
        /// Turns login redirect bookkeeping into keys the login view model can read. RedirectData
        /// holds the pass-through dictionary and RedirectDestination holds the type named by its
        /// NextNavigationUrl. The RedirectData check means a repeated call adds nothing, instead of
        /// Add throwing on a duplicate key.
        /// </summary>
        private static void CheckForAndApplyPassThroughData(IDictionary<string, object> data, Dictionary<Type, Type> mapping)
        {
            if(data != null && data.ContainsKey("PassThroughData"))
            {
                var passThroughData = data["PassThroughData"] as IDictionary<string, object>;

                if(passThroughData != null && !data.ContainsKey("RedirectData"))
                {
                    data.Add("RedirectData", passThroughData);

                    // We need to figure out what viewmodel the user originally tried to go to, 
                    // so check to see if the navigation url is in the data added from when they 
                    // where redirected to login - we know its not null as they only get here if IsLoginRequiredFirst was true
                    var nextNavigationUrl = passThroughData["NextNavigationUrl"] as string;

                    if(!string.IsNullOrEmpty(nextNavigationUrl))
                    {
                        string nextName = nextNavigationUrl.Substring("pba://xf/".Length);

                        Type nextViewModelType = mapping.Keys.Single(k => k.Name.Equals(nextName, StringComparison.Ordinal));

                        // Add what native viewmodel we are trying to redirect to so the login viewmodel can then just use this
                        data.Add("RedirectDestination", nextViewModelType);
                    }
                }
            }
        }

        /// <summary>
        /// On iOS the tab is selected by a ViewTabHint with T's name, and data is neither passed
        /// nor stored; elsewhere this is a normal Navigate&lt;T&gt;.
        /// </summary>
        public async Task NavigateFromTab<T>(IDictionary<string, object> data = null) where T : MvxViewModel
        {
            if (_deviceService.IsiOS())
            {
                await _navigationService.ChangePresentation(new ViewTabHint(typeof(T).Name));
            }
            else
            {
                await Navigate<T>(data);
            }
        }

        /// <summary>
        /// When login is required, LoginViewModel opens without NextNavigationUrl or
        /// PassThroughData and the method returns null; demo mode is not checked here.
        /// </summary>
        public async Task<object> NavigateWithResult<T>(IDictionary<string, object> data = null) where T : IMvxViewModel<IDictionary<string, object>, object>
        {
            NavigationData = data;

            LoginType required = LoginType.NotRequired;
            if (!IgnoreLoginRequired && !AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                required = IsLoginRequiredFirst<T>();
            }

            if (required != LoginType.NotRequired)
            {
                await _navigationService.Navigate<LoginViewModel>();
                return null;
            }
            return await _navigationService.Navigate<T, IDictionary<string, object>, object>(data);
        }

        public async Task Navigate(string url, IDictionary<string, object> data = null)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentNullException("url");
            }

            // Stored before the demo-mode check, so a navigation blocked there still replaces the
            // previous data.
            NavigationData = data;

            if (AppGlobals.EnableDemoMode && !IsViewModelDemoSupported(url))
            {
                return;
            }

            bool required = false;
            if (!IgnoreLoginRequired && !AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                // For URLs, the only rule is a /loginrequired suffix compared ignoring case.
                required = IsLoginRequiredFirst(url);
            }

            if (required)
            {
                if (NavigationData == null)
                {
                    NavigationData = new Dictionary<string, object>();
                }

                // When data is non-null, NavigationData is that same dictionary, so these keys go
                // into the caller's dictionary and PassThroughData points back to it. Add throws
                // if the caller already supplied either key.
                NavigationData.Add("NextNavigationUrl", url);

                if(data != null)
                {
                    NavigationData.Add("PassThroughData", data);
                }
                
                await _navigationService.Navigate<LoginViewModel>();
            }
            else
            {
                // The dictionary is not passed to MvvmCross here; it is kept only in
                // NavigationData.
                await _navigationService.Navigate(url);
            }
        }

        /// <summary>
        /// Same gating as Navigate(url), but the login need comes from a LoginRequiredAttribute on
        /// T and redirection goes through NavigateToLogin.
        /// </summary>
        public async Task Navigate<T>(IDictionary<string, object> data = null) where T : IMvxViewModel
        {
            NavigationData = data;

            if (AppGlobals.EnableDemoMode && !IsViewModelDemoSupported<T>())
            {
                return;
            }

            LoginType required = LoginType.NotRequired;
            if (!IgnoreLoginRequired && !AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                required = IsLoginRequiredFirst<T>();
            }

            if (required != LoginType.NotRequired)
            {
                await NavigateToLogin<T>(data, required);
            }
            else
            {
                await _navigationService.Navigate<T>();
            }
        }

        public void NavigateTo(Type destination, IDictionary<string, object> data)
        {
            if (destination != null)
            {
                // The only method named Navigate whose parameters are all IDictionary<string,
                // object> is the generic Navigate<T>. That method is closed over destination and
                // invoked. MakeGenericMethod throws if destination breaks the IMvxViewModel
                // constraint, and the returned Task is discarded.
                var genericNavigationInfo = typeof(NavigationService).GetRuntimeMethods().ToList()
                    .FirstOrDefault(x => x.Name == "Navigate"
                     && x.GetParameters().All(p => p.ParameterType == typeof(IDictionary<string, object>)));

                if (genericNavigationInfo != null)
                {
                    genericNavigationInfo.MakeGenericMethod(destination).Invoke(this, new object[] { data });
                }
            }
        }

        /// <summary>
        /// On iOS the page is pushed first and the stack is cleared afterwards by hint. Elsewhere
        /// every view counted in the stack is popped first and the page is pushed after.
        /// </summary>
        public async Task NavigateWithClearStack<T>(IDictionary<string, object> data = null) where T : IMvxViewModel
        {
            if (_deviceService.IsiOS())
            {
                await Navigate<T>(data);
                await _navigationService.ChangePresentation(new ClearStackHint());
            }
            else
            {
                var viewModelsInTheStack = DepthOfNavigationStack();
                GoBackView(viewModelsInTheStack);
                await Navigate<T>(data);
            }
        }

        /// <summary>
        /// ShowLoginSuppressRegister makes NavigateToLogin add SuppressRegister to the login data.
        /// </summary>
        private enum LoginType
        {
            NotRequired,
            ShowLogin,
            ShowLoginSuppressRegister
        }

        private Task NavigateToLogin<T>(IDictionary<string, object> data, LoginType required) where T : IMvxViewModel
        {
            if(NavigationData == null)
            {
                NavigationData = new Dictionary<string, object>();
            }

            if (!NavigationData.ContainsKey("NextNavigationUrl"))
            {
                string navigationUrl = "pba://xf/" + typeof(T).Name;
                
                NavigationData.Add("NextNavigationUrl", navigationUrl);

                if (data != null)
                {
                    NavigationData.Add("PassThroughData", data);
                }
                                
                if(required == LoginType.ShowLoginSuppressRegister)
                {
                    NavigationData.Add("SuppressRegister", true);
                }
            }

            // Navigate to login screen with navigationURL as data so when login complete we can then continue to 
            // original destination
            return _navigationService.Navigate<LoginViewModel>();
        }

        /// <summary>
        /// Does nothing on platforms other than iOS.
        /// </summary>
        public async Task NavigateToTabRoot<T>() where T : MvxViewModel
        {
            // Navigate back to root first on iPhone, this would be the HOME tab we are navigating to
            if (_deviceService.IsiOS())
            {
                await _navigationService.ChangePresentation(new NavigateToTabRootHint(typeof(T).Name));
            }
        }

        /// <summary>
        /// Same as Navigate&lt;T&gt;, except the bundle reaches MvvmCross on the non-login path; it
        /// is dropped when login is required.
        /// </summary>
        public async Task NavigateWithPresentationValue<T>(IDictionary<string, object> data = null, IMvxBundle presentationBundle = null) where T : IMvxViewModel
        {
            NavigationData = data;

            if (AppGlobals.EnableDemoMode && !IsViewModelDemoSupported<T>())
            {
                return;
            }

            LoginType required = LoginType.NotRequired;
            if (!IgnoreLoginRequired && !AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                required = IsLoginRequiredFirst<T>();
            }

            if (required != LoginType.NotRequired)
            {
                await NavigateToLogin<T>(data, required);
            }
            else
            {
                await _navigationService.Navigate<T>(presentationBundle);
            }
        }

        /// <summary>
        /// Used when you want to individually control your tab history
        /// in these cases we do not clear the tab history or identify the user's home tab 
        /// eg this is used by Dialog presenters when we want to show a modal
        /// </summary>        
        public async Task NavigateWithPresentationValue(string url, IDictionary<string, object> data = null, IMvxBundle presentationBundle = null)
        {
            // A blank URL returns silently here, whereas Navigate(url) throws.
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            NavigationData = data;

            if (AppGlobals.EnableDemoMode && !IsViewModelDemoSupported(url))
            {
                return;
            }

            bool required = false;
            if (!IgnoreLoginRequired && !AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                required = IsLoginRequiredFirst(url);
            }

            if (required)
            {
                if (NavigationData == null)
                {
                    NavigationData = new Dictionary<string, object>();
                }

                NavigationData.Add("NextNavigationUrl", url);

                if (data != null)
                {
                    NavigationData.Add("PassThroughData", data);
                }

                await _navigationService.Navigate<LoginViewModel>();
            }
            else
            {
                await _navigationService.Navigate(url, presentationBundle);
            }
        }

        /// <summary>
        /// Does nothing on platforms other than iOS.
        /// </summary>
        public async Task PopCurrentTabStackToRoot()
        {
            if (_deviceService.IsiOS())
            {
                await _navigationService.ChangePresentation(new PopCurrentTabStackToRootHint());
            }
        }

        /// <summary>
        /// Case is ignored, so a URL ending in /LoginRequired also matches.
        /// </summary>
        private bool IsLoginRequiredFirst(string url)
        {
            return url.EndsWith("/loginrequired", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The first LoginRequiredAttribute found on T decides: SuppressRegister selects
        /// ShowLoginSuppressRegister, otherwise ShowLogin. NotRequired is returned when no such
        /// attribute exists.
        /// </summary>
        private LoginType IsLoginRequiredFirst<T>() where T : IMvxViewModel
        {
            Attribute[] attributes = Attribute.GetCustomAttributes(typeof(T));

            LoginType result = LoginType.NotRequired;

            if (attributes != null)
            {
                foreach (Attribute a in attributes)
                {
                    var loginRequired = a as LoginRequiredAttribute;
                    if (loginRequired != null)
                    {
                        if (loginRequired.SuppressRegister)
                        {
                            result = LoginType.ShowLoginSuppressRegister;
                            break;
                        }
                        result = LoginType.ShowLogin;
                        break;
                    }
                }
            }
            return result;
        }

        private static bool IsViewModelDemoSupported(string url)
        {
            // Exact, case-sensitive match against the supported URL list; a miss shows an error
            // alert before returning false.
            var isViewModelDemoSupported = DemoModeHelper.SupportedViewModelUrls.Find(x => x == url) != null;
            if (!isViewModelDemoSupported)
            {
                IoC.Container.Get<IMessageDialog>().ErrorAlert("This functionality is not supported in demo mode.");
            }
            return isViewModelDemoSupported;
        }

        private static bool IsViewModelDemoSupported<T>() where T : IMvxViewModel
        {
            string viewmodelString = typeof(T).Name;

            // Matches T's simple name against the supported view model list, with the same alert
            // on a miss.
            var isViewModelDemoSupported = DemoModeHelper.SupportedViewModels.Find(x => x == viewmodelString) != null;
            if (!isViewModelDemoSupported)
            {
                IoC.Container.Get<IMessageDialog>().ErrorAlert("This functionality is not supported in demo mode.");
            }
			return isViewModelDemoSupported;
        }

        public void GoBackView(int numberOfViews = 1)
        {
            // The Task from ChangePresentation is not awaited, so this returns before the views
            // are popped.
            _navigationService.ChangePresentation(new ViewBackHint(numberOfViews));
        }

        public void GoBackForXFPage()
        {
            _navigationService.ChangePresentation(new XFPageBackHint());
        }

        public void CloseXFDialog()
        {
            _navigationService.ChangePresentation(new XFCloseDialogHint());
        }

        public void UpdateBackStack(Type viewModel)
        {
            //This gets round the problem on calling navigateToHome with a data struncture containing the viewmodel & presentation values whilst the current view is a viewmodel (not xamarin form)
            //Instead of calling navigateToHome we call changePresentation directly & it doesn't add the viewmodel to the stack		 
            _navigationService.ChangePresentation(new PopViewsOnNavigationStackHint(viewModel));
        }

        public void RemoveFromBackStack(Type viewModel)
        {
            // Sends a RemoveFromNavigationStackHint for the type; the removal itself is done by
            // whatever handles the hint.
            _navigationService.ChangePresentation(new RemoveFromNavigationStackHint(viewModel));
        }

        #region Flows

        /// <summary>
        /// Maps flow id to that flow's dictionary; the first StartFlow creates it.
        /// </summary>
        private IDictionary<string, IDictionary<string, object>> _FlowData;

        public string StartFlow()
        {
            if (_FlowData == null)
            {
                _FlowData = new Dictionary<string, IDictionary<string, object>>();
            }

            // A fresh GUID string gives each flow its own key, so Add does not collide in
            // practice.
            var flowId = Guid.NewGuid().ToString();
            _FlowData.Add(flowId, new Dictionary<string, object>());

            return flowId;
        }

        public IDictionary<string, object> GetFlowData(string flowId)
        {
            if (string.IsNullOrWhiteSpace(flowId))
            {
                throw new ArgumentNullException("flowId");
            }

            // Throws KeyNotFoundException for an id that was never started or has already ended.
            return _FlowData[flowId];
        }

        public void EndFlow(string flowId)
        {
            if (string.IsNullOrWhiteSpace(flowId))
            {
                throw new ArgumentNullException("flowId");
            }

            // Removing an id that is not present is a no-op.
            _FlowData.Remove(flowId);
        }

        /// <summary>
        /// Selects T's tab root (iOS only), shows HomeViewModel, then pops the full stack depth as
        /// measured after that navigation.
        /// </summary>
        public async Task NavigateToHome<T>() where T : MvxViewModel
        {
            await NavigateToTabRoot<T>();
            await NavigateFromTab<HomeViewModel>();
            GoBackView(DepthOfNavigationStack());
        }

        /// <summary>
        /// Does not navigate to custom homepage functionality - use NavigateToHomeWithoutCustomHomepage for that.
        /// </summary>
        public async Task NavigateToHome(bool clearCurrentTab = false)
        {
            if (clearCurrentTab)
            {
                await PopCurrentTabStackToRoot();
            }
            // MainViewModel is the tab whose root is selected before going home.
            await NavigateToHome<MainViewModel>();
        }

        public async Task NavigateToHomeWithoutCustomHomepage(bool clearCurrentTab = false)
        {
            if (clearCurrentTab)
            {
                await PopCurrentTabStackToRoot();
            }
            // Pops the stack before selecting and showing HomeViewModel, the reverse of the order
            // in NavigateToHome<T>.
            GoBackView(DepthOfNavigationStack());
            await NavigateToTabRoot<HomeViewModel>();
            await NavigateFromTab<HomeViewModel>();
        }

        #endregion
    }
}
