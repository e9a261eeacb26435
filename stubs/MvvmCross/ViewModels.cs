// Stand-in for MvvmCross (not served here): view models, their lifecycle, the application and the
// app start, written from the callers in Core and Services.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxNotifyPropertyChanged : INotifyPropertyChanged
    {
    }

    public abstract class MvxNotifyPropertyChanged : IMvxNotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
            => RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));

        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            PropertyChanged?.Invoke(this, changedArgs);
            return Task.CompletedTask;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// There is no separate UI thread off the device: the action runs in place. With
        /// maskExceptions, an exception it throws is swallowed.
        /// </summary>
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            try
            {
                action();
            }
            catch (Exception) when (maskExceptions)
            {
            }
        }
    }

    public interface IMvxViewModel : INotifyPropertyChanged
    {
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroy(bool viewFinishing = true);
        void Prepare();
        void Start();
        Task Initialize();
        MvxNotifyTask InitializeTask { get; set; }
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewCreated() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }
        public virtual void ViewDestroy(bool viewFinishing = true) { }
        public virtual void Prepare() { }
        public virtual void Start() { }
        public virtual Task Initialize() => Task.CompletedTask;
        public MvxNotifyTask InitializeTask { get; set; }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModel<TParameter>, IMvxViewModel<TParameter, TResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // A screen that goes away without a result gives its caller the default one.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted)
                CloseCompletionSource.TrySetResult(default(TResult));
            base.ViewDestroy(viewFinishing);
        }
    }

    /// <summary>
    /// A task that reports its completion through property changes, for bindings.
    /// </summary>
    public sealed class MvxNotifyTask : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private MvxNotifyTask(Task task, Action<Exception> onException)
        {
            Task = task;
            TaskCompleted = task.IsCompleted ? Task.CompletedTask : WatchAsync(task, onException);
        }

        public static MvxNotifyTask Create(Task task, Action<Exception> onException = null) => new MvxNotifyTask(task, onException);

        public static MvxNotifyTask Create(Func<Task> asyncAction, Action<Exception> onException = null)
        {
            Task task;
            try
            {
                task = asyncAction();
            }
            catch (Exception ex)
            {
                task = Task.FromException(ex);
            }
            return new MvxNotifyTask(task, onException);
        }

        private async Task WatchAsync(Task task, Action<Exception> onException)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                onException?.Invoke(ex);
            }

            var handler = PropertyChanged;
            if (handler == null)
                return;
            handler(this, new PropertyChangedEventArgs(nameof(Status)));
            handler(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
            handler(this, new PropertyChangedEventArgs(nameof(IsNotCompleted)));
            handler(this, new PropertyChangedEventArgs(task.IsFaulted ? nameof(IsFaulted) : nameof(IsSuccessfullyCompleted)));
        }

        public Task Task { get; }
        public Task TaskCompleted { get; }
        public TaskStatus Status => Task.Status;
        public bool IsCompleted => Task.IsCompleted;
        public bool IsNotCompleted => !Task.IsCompleted;
        public bool IsSuccessfullyCompleted => Task.Status == TaskStatus.RanToCompletion;
        public bool IsFaulted => Task.IsFaulted;
        public Exception Exception => Task.Exception;
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Adds the items with a single reset notification.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void ReplaceWith(IEnumerable<T> items)
        {
            Items.Clear();
            AddRange(items);
        }
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle presentationBundle = null)
        {
            ViewModelType = viewModelType;
            PresentationValues = presentationBundle?.Data;
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> PresentationValues { get; set; }
    }

    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModel, IMvxBundle presentationBundle = null)
            : base(viewModel.GetType(), presentationBundle)
        {
            ViewModelInstance = viewModel;
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }

    public interface IMvxViewModelLocator
    {
        IMvxViewModel Load(Type viewModelType);
    }

    /// <summary>
    /// Builds a view model through the IoC container, so its constructor gets registered services.
    /// </summary>
    public class MvxDefaultViewModelLocator : IMvxViewModelLocator
    {
        public IMvxViewModel Load(Type viewModelType) => (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, object navigationArgs);
        IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, object navigationArgs);
        void ReloadViewModel(IMvxViewModel viewModel);
        void ReloadViewModel<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param);
    }

    /// <summary>
    /// Creates a view model (or takes the one in the request) and runs the first part of its
    /// lifecycle: Start, Prepare, Prepare(parameter), then Initialize as InitializeTask.
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        private readonly IMvxViewModelLocator _locator;

        public MvxViewModelLoader(IMvxViewModelLocator locator)
        {
            _locator = locator;
        }

        /// <summary>
        /// A request that carries its view model gives that one back as it is.
        /// </summary>
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, object navigationArgs)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest)
                return instanceRequest.ViewModelInstance;
            var viewModel = _locator.Load(request.ViewModelType);
            ReloadViewModel(viewModel);
            return viewModel;
        }

        public IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, object navigationArgs)
        {
            var viewModel = _locator.Load(request.ViewModelType);
            if (viewModel is IMvxViewModel<TParameter> withParameter)
                ReloadViewModel(withParameter, param);
            else
                ReloadViewModel(viewModel);
            return viewModel;
        }

        public void ReloadViewModel(IMvxViewModel viewModel)
        {
            viewModel.Start();
            viewModel.Prepare();
            Initialize(viewModel);
        }

        public void ReloadViewModel<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param)
        {
            viewModel.Start();
            viewModel.Prepare();
            viewModel.Prepare(param);
            Initialize(viewModel);
        }

        private static void Initialize(IMvxViewModel viewModel)
            => viewModel.InitializeTask = MvxNotifyTask.Create(viewModel.Initialize);
    }

    public interface IMvxApplication
    {
        void Initialize();
        IMvxViewModelLocator FindViewModelLocator(MvxViewModelRequest request);
    }

    public abstract class MvxApplication : IMvxApplication
    {
        private IMvxViewModelLocator _locator;

        public virtual void Initialize()
        {
        }

        protected virtual IMvxViewModelLocator CreateDefaultViewModelLocator() => new MvxDefaultViewModelLocator();

        public IMvxViewModelLocator FindViewModelLocator(MvxViewModelRequest request)
            => _locator ??= CreateDefaultViewModelLocator();

        /// <summary>
        /// The app start is built through the IoC container on first resolve.
        /// </summary>
        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
            => Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
            => Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(() => new MvxAppStart<TViewModel>(this, Mvx.IoCProvider.Resolve<IMvxNavigationService>()));
    }

    public interface IMvxAppStart
    {
        Task StartAsync(object hint = null);
        bool IsStarted { get; }
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _started;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }

        public bool IsStarted => _started != 0;

        /// <summary>
        /// Runs the start-up once; a second call does nothing.
        /// </summary>
        public async Task StartAsync(object hint = null)
        {
            if (Interlocked.Exchange(ref _started, 1) != 0)
                return;
            var applicationHint = await ApplicationStartup(hint);
            await NavigateToFirstViewModel(applicationHint);
        }

        protected virtual Task<object> ApplicationStartup(object hint = null) => Task.FromResult(hint);

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }

    public class MvxAppStart<TViewModel> : MvxAppStart where TViewModel : IMvxViewModel
    {
        public MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
            : base(application, navigationService)
        {
        }

        protected override Task NavigateToFirstViewModel(object hint = null) => NavigationService.Navigate(typeof(TViewModel));
    }
}
