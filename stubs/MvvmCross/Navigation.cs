// Stand-in for MvvmCross (not served here): navigation by view model type or by URL route, the
// presentation hints and the presenter contract, written from the callers in Core and Services.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.ViewModels
{
    public class MvxPresentationHint
    {
        public MvxPresentationHint()
        {
        }

        public MvxPresentationHint(IMvxBundle body)
        {
            Body = body;
        }

        public IMvxBundle Body { get; }
    }
}

namespace MvvmCross.Presenters
{
    /// <summary>
    /// What shows the screens: the host implements it and registers it in the IoC container.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
    }
}

namespace MvvmCross.Navigation
{
    /// <summary>
    /// Declares a URL route to a view model; the URL is a regular expression matched whole,
    /// ignoring case.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class MvxNavigationAttribute : Attribute
    {
        public MvxNavigationAttribute(Type viewModelOrFacade, string uriRegex)
        {
            ViewModelOrFacade = viewModelOrFacade;
            UriRegex = uriRegex;
        }

        public Type ViewModelOrFacade { get; }
        public string UriRegex { get; }
    }

    public interface IMvxNavigationService
    {
        Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);
        Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);
        Task Navigate(string path, IMvxBundle presentationBundle = null);
        Task Navigate<TParameter>(string path, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);
        Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel;
        Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter>;
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter, TResult>;
        Task<bool> CanNavigate(string path);
        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);
        Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Loads the view model through the loader (IoC construction and its first lifecycle steps)
    /// and hands the request to the presenter registered in the IoC container.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewModelLoader _viewModelLoader;
        private List<(Regex Route, Type ViewModel)> _routes;

        public MvxNavigationService(IMvxViewModelLoader viewModelLoader)
        {
            _viewModelLoader = viewModelLoader;
        }

        private static IMvxViewPresenter Presenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();

        private List<(Regex Route, Type ViewModel)> Routes
            => _routes ??= AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributes<MvxNavigationAttribute>())
                .Select(a => (new Regex("^" + a.UriRegex + "$", RegexOptions.IgnoreCase), a.ViewModelOrFacade))
                .ToList();

        private Type FindRoute(string path)
        {
            var match = Routes.FirstOrDefault(r => r.Route.IsMatch(path));
            return match.ViewModel ?? throw new InvalidOperationException($"No route for {path}");
        }

        private static async Task Show(IMvxViewModel viewModel, IMvxBundle presentationBundle)
            => await Presenter.Show(new MvxViewModelInstanceRequest(viewModel, presentationBundle));

        public Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            _viewModelLoader.ReloadViewModel(viewModel);
            return Show(viewModel, presentationBundle);
        }

        public Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = _viewModelLoader.LoadViewModel(new MvxViewModelRequest(viewModelType, presentationBundle), null, null);
            return Show(viewModel, presentationBundle);
        }

        public Task Navigate(string path, IMvxBundle presentationBundle = null)
            => Navigate(FindRoute(path), presentationBundle);

        public Task Navigate<TParameter>(string path, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = _viewModelLoader.LoadViewModel(new MvxViewModelRequest(FindRoute(path), presentationBundle), param, null, null);
            return Show(viewModel, presentationBundle);
        }

        public Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel), presentationBundle, cancellationToken);

        public Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = _viewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(TViewModel), presentationBundle), param, null, null);
            return Show(viewModel, presentationBundle);
        }

        /// <summary>
        /// Completes when the shown view model is closed with a result.
        /// </summary>
        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = (IMvxViewModel<TParameter, TResult>)_viewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(TViewModel), presentationBundle), param, null, null);
            var completion = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = completion;
            await Show(viewModel, presentationBundle);
            var result = await completion.Task;
            return result is TResult typed ? typed : default(TResult);
        }

        public Task<bool> CanNavigate(string path) => Task.FromResult(Routes.Any(r => r.Route.IsMatch(path)));

        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default) => Presenter.Close(viewModel);

        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            var completion = viewModel.CloseCompletionSource;
            var closed = await Presenter.Close(viewModel);
            completion?.TrySetResult(result);
            return closed;
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default) => Presenter.ChangePresentation(hint);
    }
}
