/*
 * Declares the navigation contract that view models and services call: url- and type-based
 * navigation that passes an object dictionary as parameters, queries on the navigation stack,
 * navigation out of dialogs and tabs, closing with or without a result, back-stack edits, id-keyed
 * flow data and home navigation. The static class holds the presentation-bundle key and value
 * strings. Nothing here carries behaviour, so every rule stated below comes from the signatures
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using MvvmCross.ViewModels;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    /// <summary>
    /// Navigation entry points that add login redirection, demo-mode checks and shared
    /// NavigationData over MvvmCross.
    /// </summary>
    public interface INavigationService
    {                
        /// <summary>
        /// One dictionary with a public setter, so any caller can replace it wholesale as well as
        /// add entries.
        /// </summary>
        IDictionary<string,object> NavigationData { get; set; }
        bool IgnoreLoginRequired { get; set; }
        int PositionOfViewModelInStack(Type viewModelType);
        bool IsViewModelTopOfStack(Type viewModelType);
        int DepthOfNavigationStack();
		bool ViewModelInNavigationStack(Type viewModelType);

        /// <summary>
        /// Unlike Navigate, these overloads also take an optional MvxBundle for presentation hints;
        /// both it and data default to null.
        /// </summary>
        Task NavigateWithPresentationValue(string url, IDictionary<string, object> data = null, IMvxBundle presentationBundle = null);
        Task NavigateWithPresentationValue<T>(IDictionary<string, object> data = null, IMvxBundle presentationBundle = null) where T : IMvxViewModel;
        Task Navigate(string url, IDictionary<string, object> data = null);
        Task Navigate<T>(IDictionary<string, object> data = null) where T : IMvxViewModel;
        /// <summary>
        /// Runs the generic Navigate for a runtime type; a null destination does nothing.
        /// </summary>
        void NavigateTo(Type destination, IDictionary<string, object> data);
        Task NavigateFromTab<T>(IDictionary<string,object> data = null) where T : MvxViewModel;        
        Task NavigateToTabRoot<T>() where T : MvxViewModel;
        /// <summary>
        /// The constraint limits this to view models whose parameter is the same dictionary type
        /// and whose result is object, so callers must cast the awaited value.
        /// </summary>
        Task<object> NavigateWithResult<T>(IDictionary<string, object> data = null) where T : IMvxViewModel<IDictionary<string, object>, object>;
        Task NavigateFromDialog(string url, NativeBaseViewModel dialogViewModel, IDictionary<string, object> data = null);
        Task NavigateFromDialog<T>(T viewModel, NativeBaseViewModel dialogViewModel, IDictionary<string, object> data = null) where T : IMvxViewModel;
        Task NavigateFromDialog<T>(NativeBaseViewModel dialogViewModel, IDictionary<string, object> data = null) where T : IMvxViewModel;
        Task NavigateWithClearStack<T>(IDictionary<string, object> data = null) where T : IMvxViewModel;
        Task PopCurrentTabStackToRoot();

        Task Close(IMvxViewModel dialogViewModel);
        /// <summary>
        /// The token defaults to none, so callers that pass only the view model and result cannot
        /// cancel the close.
        /// </summary>
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// With no argument one view is removed.
        /// </summary>
        void GoBackView(int numberOfViews = 1);
        void GoBackForXFPage();
        void CloseXFDialog();
        void UpdateBackStack(Type viewModel);
        void RemoveFromBackStack(Type viewModel);

        /// <summary>
        /// Returns a new id whose data lives until EndFlow removes it.
        /// </summary>
        string StartFlow();
        IDictionary<string,object> GetFlowData(string flowId);
        void EndFlow(string flowId);

        Task NavigateToHome<T>() where T : MvxViewModel;

        Task NavigateToHome(bool clearCurrentTab = false);
        Task NavigateToHomeWithoutCustomHomepage(bool clearCurrentTab = false);
    }

    /// <summary>
    /// Key names for presentation bundles; the presenter matches these strings, so renaming them
    /// changes behaviour.
    /// </summary>
    public static class NavigationPresentationValues
    {
        /// <summary>
        /// UserHomePage writes these same two strings as literals into its PresentationData, so a
        /// change here must be mirrored there or its home page will no longer carry the
        /// no-back-stack hint.
        /// </summary>
        public const string NavigationMode = "NavigationMode";
        public const string NoAddToBackStack = "NoAddToBackStack";
    }
}
