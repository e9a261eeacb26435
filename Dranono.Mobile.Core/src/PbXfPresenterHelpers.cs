/*
 * Builds Xamarin.Forms pages for view-model requests and copies dictionary values into view models
 * by matching property names through reflection. CreatePage first looks in the view model's own
 * assembly for a page type named by convention, then falls back to the ViewRegistration table.
 * ResolveView uses only that table; it creates the page and view model with parameterless
 * constructors, binds them, and fills the view model through PopulateViewModel. LoadViewModel
 * hands the request to the MvvmCross loader resolved from the IoC container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.ViewRegistration;

namespace Dranono.Mobile.Core
{
    public static class PbXfPresenterHelpers
    {
        public static IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            return Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null, null);
        }

        public static Page ResolveView<TViewModel>(Dictionary<string, object> data) where TViewModel : BaseViewModel
        {
            var viewRegistry = ViewRegistration.ViewRegistration.GetViewModelsToViewsMapping();

            // Dictionary keys are unique, so at most one pair matches; an unregistered type yields
            // a default pair whose Value is null, which the next check catches.
            var viewModelKeyValuePair = viewRegistry.SingleOrDefault(vm => vm.Key == typeof(TViewModel));

            if (viewModelKeyValuePair.Value == null)
            {
                return null;
            }
            
            // Both the page type and TViewModel need public parameterless constructors, or
            // Activator throws.
            var view = (Page) Activator.CreateInstance(viewModelKeyValuePair.Value); 

            var viewModel =  (TViewModel)Activator.CreateInstance(typeof(TViewModel));
            view.BindingContext = viewModel;

            // With null data the view model keeps its constructor defaults.
            if (data != null)
            {
                PopulateViewModel(viewModel, data);
            }
            
            return view;
        }

        public static Page CreatePage(MvxViewModelRequest request)
        {

            var log = Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>();
            var viewModelName = request.ViewModelType.Name;
            // For example, "LoginTimeoutViewModel" becomes "LoginTimeoutView"; Replace swaps every
            // occurrence of "ViewModel" in the name, not only the suffix.
            var pageName = viewModelName.Replace("ViewModel", "View");
            var pageType = request.ViewModelType.GetTypeInfo().Assembly.CreatableTypes().FirstOrDefault(t => t.Name == pageName);
            
            if (pageType == null)
            {
                // The fallback compares simple names only, so the first registered key with the
                // same name wins whatever its namespace.
                pageType = ViewRegistration.ViewRegistration.GetViewModelsToViewsMapping().FirstOrDefault(t => t.Key.Name == viewModelName).Value;

                if (pageType == null)
                {
                    log.Trace("Page not found for {0}", pageName);
                    return null;
                }
            }

            // The "as" cast yields null for a type that is not a Page, which is logged and
            // returned as null.
            var page = Activator.CreateInstance(pageType) as Page;
            if (page == null)
                log.Error("Failed to create ContentPage {0}", pageName);

            return page;
        }

        public static void PopulateViewModel(ViewModel viewModel, IDictionary<string, object> data)
        {
            // GetRuntimeProperties includes inherited and non-public properties, so any of them
            // can be filled by key.
            var viewModelProperties = viewModel.GetType().GetRuntimeProperties().ToList();
            
            foreach (var key in data.Keys)
            {
                // Keys match property names exactly and case-sensitively; keys with no matching
                // property are ignored.
                var viewModelProperty = viewModelProperties.FirstOrDefault(x => x.Name == key);
                if (viewModelProperty == null)
                    continue;

                var propInfo = viewModelProperty.PropertyType.GetTypeInfo();
                var dataValue = data[key];
                
                // A null value is handled entirely in this block and never reaches the type check;
                // reference-type properties are set to null.
                if (dataValue == null)
                {
                    if (propInfo.IsClass)
                    {
                        viewModelProperty.SetValue(viewModel, null);
                    }
                    else if (propInfo.IsGenericType && typeof(Nullable<>).GetTypeInfo().IsAssignableFrom(propInfo))
                    {
                        viewModelProperty.SetValue(viewModel, null);
                    }
                    continue;
                }

                // No conversion is attempted: a value whose runtime type is not assignable is
                // skipped silently, so an int sent for a long property leaves that property
                // unchanged.
                if (!propInfo.IsAssignableFrom(dataValue.GetType().GetTypeInfo()))
                    continue;

                viewModelProperty.SetValue(viewModel, dataValue);
            }
        }
    }
}
