/*
 * Tab host view model: a subclass lists its tabs as TabInfo entries, and
 * ShowInitialViewModelsCommand navigates to every tab's view model at once. TabInfo<T> binds each
 * entry to a concrete NativeBaseViewModel type, so the host deals only with the abstract TabInfo.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public abstract class NativeTabViewModel : NativeBaseViewModel
    {
        private int _selectedTabIndex;
        protected NativeTabViewModel()
        {
            ShowInitialViewModelsCommand = new MvxAsyncCommand(InitialiseTabViewmodels);
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { RaiseAndUpdate(ref _selectedTabIndex, value); }
        }

        /// <summary>
        /// All tab navigations are started before any is awaited, so they run concurrently. Each
        /// tab receives its own Data dictionary, and the command completes only when every
        /// navigation has finished.
        /// </summary>
        private async Task InitialiseTabViewmodels()
        {
            var navigationTasks = new List<Task>();
            foreach (var item in GetTabInfo())
            {
                navigationTasks.Add(item.NavigateToMe(_navigationService, item.Data));
            }

            await Task.WhenAll(navigationTasks);
        }

        public abstract List<TabInfo> GetTabInfo();

        public IMvxAsyncCommand ShowInitialViewModelsCommand { get; private set; }
    }

    public abstract class TabInfo
    {
        public string Title { get; set; }
        public Dictionary<string, object> Data { get; set; }
        public abstract Task NavigateToMe(INavigationService navigationService, Dictionary<string, object> data);
        public abstract Type GetViewModelType();
    }

    /// <summary>
    /// Restricting T to NativeBaseViewModel means each tab's data dictionary is copied onto its
    /// properties during that view model's Prepare.
    /// </summary>
    public class TabInfo<T> : TabInfo where T : NativeBaseViewModel
    {
        public override async Task NavigateToMe(INavigationService navigationService,
            Dictionary<string, object> data)
        {
            await navigationService.Navigate<T>(data);
        }

        public override Type GetViewModelType()
        {
            return typeof(T);
        }
    }
}
