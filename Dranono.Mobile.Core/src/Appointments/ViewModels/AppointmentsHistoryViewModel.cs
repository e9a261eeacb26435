/*
 * Adapts the shared appointments list view model to past appointments. The constructor passes all
 * three dependencies straight to the base class, and the overrides supply the fetch call and two
 * event-name strings.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.GraphQL;
using Refit;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class AppointmentsHistoryViewModel : AppointmentsBaseViewModel
    {
        public AppointmentsHistoryViewModel(IAppointmentsService appointmentsService, IValuationNavigator valuationNavigator, IViewingNavigator viewingNavigator)
            : base(appointmentsService, valuationNavigator, viewingNavigator)
        {
        }

        /// <summary>
        /// Asks the service for historic appointments with the inherited _cursor as it stands, so
        /// the cursor value at call time decides which results come back.
        /// </summary>
        protected override async Task<ApiResponse<GraphQLResponse<AppointmentsListResponse.Data>>> GetAppointments()
        {
            return await _appointmentsService.GetHistoricAppointments(_cursor);
        }

        /// <summary>
        /// These names are specific to the historic list; the requested and upcoming lists override
        /// them with their own strings.
        /// </summary>
        protected override string OpenValEventName => "AptList_OpenHistoricalVal";

        protected override string OpenViewingEventName => "AptList_OpenHistoricalViewing";
    }
}
