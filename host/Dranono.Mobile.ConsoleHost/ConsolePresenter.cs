using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Logging;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.ConsoleHost
{
    /// <summary>
    /// Does for the console what PbFormsDroidPagePresenter and MainView do on Android: MainViewModel
    /// is the activity (showing it opens home and the side menu, as MainView.OnCreate does), the
    /// side menu sits in its drawer, and every other screen, native or Xamarin.Forms, goes on one
    /// back stack, with the view lifecycle run as screens come and go.
    /// </summary>
    public class ConsolePresenter : IMvxViewPresenter, INavigationStackSupport
    {
        private readonly IMvxLog _log;
        private readonly ConsoleShell _shell;
        private readonly List<IMvxViewModel> _stack = new List<IMvxViewModel>();
        private readonly Dictionary<IMvxViewModel, List<IMvxViewModel>> _tabs = new Dictionary<IMvxViewModel, List<IMvxViewModel>>();
        private readonly object _lock = new object();

        public ConsolePresenter(IMvxLog log, ConsoleShell shell)
        {
            _log = log;
            _shell = shell;
        }

        /// <summary>
        /// The activity's view model, once MainViewModel has been shown.
        /// </summary>
        public MainViewModel Main { get; private set; }

        /// <summary>
        /// The side menu's view model, shown in the drawer.
        /// </summary>
        public MenuViewModel Menu { get; private set; }

        public bool IsMenuOpen { get; set; }

        /// <summary>
        /// The screen in front: the open drawer's menu, else the top of the back stack, or its
        /// selected tab when it holds tabs.
        /// </summary>
        public IMvxViewModel Current
        {
            get
            {
                lock (_lock)
                {
                    if (IsMenuOpen && Menu != null)
                        return Menu;
                    var top = _stack.LastOrDefault();
                    if (top is NativeTabViewModel host && _tabs.TryGetValue(host, out var tabs) && host.SelectedTabIndex < tabs.Count)
                        return tabs[host.SelectedTabIndex];
                    return top ?? Main;
                }
            }
        }

        /// <summary>
        /// The tab host the current screen is a tab of, if any.
        /// </summary>
        public NativeTabViewModel TabHost
        {
            get
            {
                lock (_lock)
                    return !IsMenuOpen && _stack.LastOrDefault() is NativeTabViewModel host && _tabs.ContainsKey(host) ? host : null;
            }
        }

        public IReadOnlyList<IMvxViewModel> Stack
        {
            get
            {
                lock (_lock)
                    return _stack.ToList();
            }
        }

        public Task<bool> Show(MvxViewModelRequest request)
        {
            _log.Debug("Request to show: " + request.ViewModelType.Name);
            var viewModel = PbXfPresenterHelpers.LoadViewModel(request);
            IsMenuOpen = false;

            if (viewModel is MainViewModel main)
            {
                // The activity is single-top: showing it again keeps the one there.
                if (Main != null)
                    return Task.FromResult(true);
                Main = main;
                Pop(_stack.Count, keepFirst: false);
                _shell.Ui.Post(async () =>
                {
                    Appear(main);
                    await main.ShowHomeCommand.ExecuteAsync();
                    await main.ShowMenuViewModelCommand.ExecuteAsync();
                    // MainView.OnStart: Initializer.InitPushNotifications.
                    PushNotificationsRegistrationManager.Init();
                });
                return Task.FromResult(true);
            }

            if (viewModel is MenuViewModel menu)
            {
                Menu = menu;
                _shell.Ui.Post(() => Appear(menu));
                return Task.FromResult(true);
            }

            if (!request.ViewModelType.IsSubclassOf(typeof(NativeBaseViewModel)) || request.ViewModelType.IsSubclassOf(typeof(BasePopupViewModel)))
            {
                var page = PbXfPresenterHelpers.CreatePage(request) as ContentPage;
                if (page == null)
                {
                    _log.Warn("Could not resolve page for: " + request.ViewModelType.Name);
                    return Task.FromResult(false);
                }

                if (Application.Current != null)
                    Application.Current.MainPage = page;
                page.BindingContext = viewModel;
                Navigator.SetCurrentPage(page);
            }

            IMvxViewModel previous, replaced = null;
            lock (_lock)
            {
                previous = _stack.LastOrDefault();
                // A tab host's view shows its tabs' screens inside itself, in the order of its tabs,
                // also when another screen was opened over it before its tabs came (their Android
                // fragments name the host view they go in).
                var host = _stack.OfType<NativeTabViewModel>().LastOrDefault(h => h.GetTabInfo().Any(t => t.GetViewModelType() == request.ViewModelType)
                    && _tabs.TryGetValue(h, out var held) && !held.Any(v => v.GetType() == request.ViewModelType));
                if (host != null)
                {
                    var order = host.GetTabInfo().Select(t => t.GetViewModelType()).ToList();
                    var tabs = _tabs[host];
                    tabs.Add(viewModel);
                    tabs.Sort((a, b) => order.IndexOf(a.GetType()).CompareTo(order.IndexOf(b.GetType())));
                    _shell.Ui.Post(() => Appear(viewModel));
                    return Task.FromResult(true);
                }
                // A home page shown with NoAddToBackStack takes the place of the screen in front,
                // as its Android view's presentation attribute does.
                if (previous != null && request.PresentationValues != null
                    && request.PresentationValues.TryGetValue(NavigationPresentationValues.NavigationMode, out var mode)
                    && mode == NavigationPresentationValues.NoAddToBackStack)
                {
                    _stack.RemoveAt(_stack.Count - 1);
                    replaced = previous;
                }
                _stack.Add(viewModel);
                if (viewModel is NativeTabViewModel)
                    _tabs[viewModel] = new List<IMvxViewModel>();
            }

            _shell.Ui.Post(() =>
            {
                ForEachShown(previous, screen => screen.ViewDisappearing());
                ForEachShown(previous, screen => screen.ViewDisappeared());
                if (replaced != null)
                    Destroy(replaced, visible: false);
                Appear(viewModel);
                // The tab host's view opens its tabs once it is created.
                if (viewModel is NativeTabViewModel tabHost)
                    tabHost.ShowInitialViewModelsCommand.Execute();
            });
            return Task.FromResult(true);
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            switch (hint)
            {
                case ViewBackHint back:
                    return Task.FromResult(Pop(back.NumberOfViews) > 0);
                case XFPageBackHint _:
                case XFCloseDialogHint _:
                    return Task.FromResult(Pop(1) > 0);
                case PopViewsOnNavigationStackHint popTo:
                    var index = IndexOfViewModelInStack(popTo.RemoveUntilType);
                    if (index == -1 || index == DepthOfNavigationStack() - 1)
                        return Task.FromResult(false);
                    Pop(DepthOfNavigationStack() - 1 - index);
                    Navigator.ClearCurrentRootViewModel();
                    return Task.FromResult(true);
                default:
                    _log.Debug("No handler for presentation hint " + hint.GetType().Name);
                    return Task.FromResult(false);
            }
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            if (viewModel == Menu)
            {
                IsMenuOpen = false;
                return Task.FromResult(true);
            }

            int index;
            lock (_lock)
                index = _stack.LastIndexOf(viewModel);
            if (index == -1)
                return Task.FromResult(false);
            if (index == _stack.Count - 1)
                return Task.FromResult(Pop(1, keepFirst: false) == 1);

            lock (_lock)
                _stack.RemoveAt(index);
            _shell.Ui.Post(() => Destroy(viewModel, visible: false));
            return Task.FromResult(true);
        }

        /// <summary>
        /// The Back key: closes the open drawer, else leaves the screen in front.
        /// </summary>
        public bool Back()
        {
            if (IsMenuOpen)
            {
                IsMenuOpen = false;
                return true;
            }
            return Pop(1) == 1;
        }

        public int IndexOfViewModelInStack(Type viewModelType)
        {
            lock (_lock)
                return _stack.FindLastIndex(v => v.GetType() == viewModelType);
        }

        public int DepthOfNavigationStack()
        {
            lock (_lock)
                return _stack.Count;
        }

        /// <summary>
        /// Pops up to count screens; the first screen in the activity stays unless keepFirst is
        /// false. Returns how many went.
        /// </summary>
        private int Pop(int count, bool keepFirst = true)
        {
            var popped = new List<IMvxViewModel>();
            IMvxViewModel top;
            lock (_lock)
            {
                var limit = keepFirst && Main != null ? _stack.Count - 1 : _stack.Count;
                for (var i = 0; i < Math.Min(count, limit); i++)
                {
                    popped.Add(_stack[_stack.Count - 1]);
                    _stack.RemoveAt(_stack.Count - 1);
                }
                top = _stack.LastOrDefault();
            }

            if (popped.Count > 0)
            {
                _shell.Ui.Post(() =>
                {
                    for (var i = 0; i < popped.Count; i++)
                        Destroy(popped[i], visible: i == 0);
                    ForEachShown(top, screen => screen.ViewAppearing());
                    ForEachShown(top, screen => screen.ViewAppeared());
                });
            }
            return popped.Count;
        }

        /// <summary>
        /// A screen and, for a tab host, its tabs' screens: on Android the tabs are fragments
        /// inside the host's fragment, which pause and resume with it.
        /// </summary>
        private void ForEachShown(IMvxViewModel screen, Action<IMvxViewModel> action)
        {
            if (screen == null)
                return;
            action(screen);
            List<IMvxViewModel> tabs;
            lock (_lock)
                tabs = _tabs.TryGetValue(screen, out var list) ? list.ToList() : new List<IMvxViewModel>();
            tabs.ForEach(action);
        }

        private void Appear(IMvxViewModel viewModel)
        {
            _shell.Print($"> {viewModel.GetType().Name}");
            viewModel.ViewCreated();
            viewModel.ViewAppearing();
            viewModel.ViewAppeared();
            _shell.Watch(viewModel);
            if (viewModel is NativeWebViewModel webView)
                Droid.Views.NativeWebView.Open(_shell, webView);
        }

        private void Destroy(IMvxViewModel viewModel, bool visible)
        {
            if (visible)
            {
                viewModel.ViewDisappearing();
                viewModel.ViewDisappeared();
            }
            viewModel.ViewDestroy(true);
            List<IMvxViewModel> tabs;
            lock (_lock)
            {
                if (!_tabs.Remove(viewModel, out tabs))
                    return;
            }
            tabs.ForEach(tab => Destroy(tab, visible));
        }
    }
}
