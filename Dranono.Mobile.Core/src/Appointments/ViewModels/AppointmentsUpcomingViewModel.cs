/*
 * Adapts the shared appointments list view model to upcoming appointments. The constructor
 * forwards its three dependencies to the base class, and the overrides choose the upcoming query
 * and the event names for opening a valuation or a viewing.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.GraphQL;
using Refit;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class AppointmentsUpcomingViewModel : AppointmentsBaseViewModel
    {
        public AppointmentsUpcomingViewModel(IAppointmentsService appointmentsService, IValuationNavigator valuationNavigator, IViewingNavigator viewingNavigator)
            : base(appointmentsService, valuationNavigator, viewingNavigator)
        {
        }
        
        /// <summary>
        /// Asks the service for upcoming appointments with the inherited _cursor as it stands, so
        /// the cursor value at call time decides which results come back.
        /// </summary>
        protected override async Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetAppointments()
        {
            return await _appointmentsService.GetUpcomingAppointments(_cursor);
        }

        /// <summary>
        /// These names mark upcoming-list actions; the history and requests lists override the same
        /// properties with their own strings.
        /// </summary>
        protected override string OpenValEventName => "AptList_OpenUpcomingVal";

        protected override string OpenViewingEventName => "AptList_OpenUpcomingViewing";
    }
}
