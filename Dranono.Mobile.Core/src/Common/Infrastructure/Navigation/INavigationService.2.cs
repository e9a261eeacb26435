/*
 * Declares navigation over MvvmCross view models, aimed either at a URL string or at a view model
 * type T, and most navigate calls carry an optional IDictionary<string, object> payload. Variants
 * start from a dialog view model, clear the stack, await a Task<object> result, or pass an
 * IMvxBundle. The stack members identify view models by System.Type. The flow members share a
 * string id: StartFlow returns it, and GetFlowData and EndFlow take it back.
 * NavigationPresentationValues holds two string constants next to the interface.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public interface INavigationService
    {
        IDictionary<string, object> NavigationData { get; set; }
        bool IgnoreLoginRequired { get; set; }

        Task NavigateFromDialog(string url, 
            NativeBaseViewModel dialogViewModel, 
            IDictionary<string, object> data = null);
        /// <summary>
        /// The NavigateFromDialog overloads differ only in how the target is given: as a URL, as an
        /// existing T instance, or as the type T alone.
        /// </summary>
        Task NavigateFromDialog<T>(
            T viewModel,
            NativeBaseViewModel dialogViewModel,
            IDictionary<string, object> data = null)
            where T : IMvxViewModel;
        Task NavigateFromDialog<T>(
            NativeBaseViewModel dialogViewModel,
            IDictionary<string, object> data = null) where T : IMvxViewModel;
        Task Navigate(string url, IDictionary<string, object> data = null);
        Task Navigate<T>(IDictionary<string, object> data = null)
            where T : IMvxViewModel;
        void NavigateTo(
            System.Type destination, 
            IDictionary<string, object> data);
        Task NavigateWithClearStack<T>(IDictionary<string, object> data = null)
            where T : IMvxViewModel;
        /// <summary>
        /// T's parameter type is IDictionary&lt;string, object&gt; and its result type is object,
        /// which matches the data argument and the Task&lt;object&gt; returned.
        /// </summary>
        Task<object> NavigateWithResult<T>(IDictionary<string, object> data = null)
            where T : IMvxViewModel<IDictionary<string, object>, object>;
        /// <summary>
        /// Here T must derive from the MvxViewModel class, as it must in NavigateToTabRoot and
        /// NavigateToHome&lt;T&gt;; the other generic navigations constrain T to an interface
        /// instead.
        /// </summary>
        Task NavigateFromTab<T>(IDictionary<string, object> data = null) where T : MvxViewModel;
        Task NavigateWithPresentationValue<T>(IDictionary<string, object> data = null, IMvxBundle presentationBundle = null) where T : IMvxViewModel;
        Task NavigateWithPresentationValue(string url, IDictionary<string, object> data = null, IMvxBundle presentationBundle = null);

        Task Close(IMvxViewModel dialogViewModel);
        /// <summary>
        /// The result must be of the view model's own TResult, which the compiler checks, and
        /// success is reported as Task&lt;bool&gt;.
        /// </summary>
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default(CancellationToken));

        Task NavigateToTabRoot<T>()
            where T : MvxViewModel;

        int PositionOfViewModelInStack(System.Type viewModelType);
        bool IsViewModelTopOfStack(System.Type viewModelType);
        int DepthOfNavigationStack();
        bool ViewModelInNavigationStack(System.Type viewModelType);
        void GoBackForXFPage();
        void CloseXFDialog();
        void GoBackView(int numberOfViews = 1);
        void UpdateBackStack(System.Type viewModel);
        void RemoveFromBackStack(System.Type viewModel);

        string StartFlow();
        IDictionary<string, object> GetFlowData(string flowId);

        void EndFlow(string flowId);

        Task NavigateToHome<T>() where T : MvxViewModel;
        Task NavigateToHome(bool clearCurrentTab = false);
        Task NavigateToHomeWithoutCustomHomepage(bool clearCurrentTab = false);
    }

    public static class NavigationPresentationValues
    {
        public const string NavigationMode = "NavigationMode";
        public const string NoAddToBackStack = "NoAddToBackStack";
    }
}
