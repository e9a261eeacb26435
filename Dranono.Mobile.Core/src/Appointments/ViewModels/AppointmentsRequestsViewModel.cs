/*
 * Adapts the shared appointments list view model to requested appointments. The constructor passes
 * its dependencies unchanged to the base class, and only the fetch call and the two event names
 * differ from the sibling history and upcoming lists.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.GraphQL;
using Refit;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class AppointmentsRequestsViewModel : AppointmentsBaseViewModel
    {
        public AppointmentsRequestsViewModel(IAppointmentsService appointmentsService, IValuationNavigator valuationNavigator, IViewingNavigator viewingNavigator)
            : base(appointmentsService, valuationNavigator, viewingNavigator)
        {
        }

        /// <summary>
        /// Asks the service for requested appointments with the inherited _cursor unchanged, so the
        /// cursor value at call time decides which results come back.
        /// </summary>
        protected override async Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetAppointments()
        {
            return await _appointmentsService.GetRequestedAppointments(_cursor);
        }

        /// <summary>
        /// Keep these strings distinct from the historic and upcoming variants so that events from
        /// each list stay separate.
        /// </summary>
        protected override string OpenValEventName => "AptList_OpenRequestedVal";

        protected override string OpenViewingEventName => "AptList_OpenRequestedViewing";
    }
}
