/*
 * Defines the appointments screen as a tab host with Upcoming, Requests and History tabs, each
 * backed by its own list view model. Initialize only sets the page title. TabIndexes mirrors the
 * order returned by GetTabInfo, so reordering the tabs means updating both.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    [LoginRequired]
    public class AppointmentsListViewModel : NativeTabViewModel
    {
        private int _initialUpcomingId;
        private int _initialRequestsId;
        private int _initialHistoryId;
        
        public override async Task Initialize()
        {
            PageTitle = "Appointments";

            // Awaits an already completed task, so the override does no asynchronous work.
            await Task.FromResult(true);
        }

        public override List<TabInfo> GetTabInfo()
        {
            // List position is the tab index: 0, 1 and 2 line up with TabIndexes.
            return new List<TabInfo>
            {
                new TabInfo<AppointmentsUpcomingViewModel>
                {
                    Title = "Upcoming"
                },
                new TabInfo<AppointmentsRequestsViewModel>
                {
                    Title = "Requests"
                },
                new TabInfo<AppointmentsHistoryViewModel>
                {
                    Title = "History"
                }
            };
        }

        public int InitialUpcomingId
        {
        get => _initialUpcomingId;
        set => RaiseAndUpdate(ref _initialUpcomingId, value);
        }

        public int InitialRequestsId
        {
            get => _initialRequestsId;
            set => RaiseAndUpdate(ref _initialRequestsId, value);
        }

        public int InitialHistoryId
        {
            get => _initialHistoryId;
            set => RaiseAndUpdate(ref _initialHistoryId, value);
        }
        
        public enum TabIndexes
        {
            Upcoming = 0,
            Requests = 1,
            History = 2
        }
    }
}
