/*
 * Declares viewing navigation: opening a viewing from a list item, making an offer, or arranging a
 * new viewing from an appointment or from a property id.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Appointments.Services.Queries;

namespace Dranono.Mobile.Core.Appointments.ViewModels.Helpers
{
    public interface IViewingNavigator
    {
        Task NavigateToViewing(AppointmentsListItemViewModel item);
        Task NavigateToMakeOffer(AppointmentsDetailResponse.Appointment appointment);
        Task NavigateToArrangeNewViewing(AppointmentsDetailResponse.Appointment appointment);
        Task NavigateToArrangeNewViewing(int propertyId);
    }
}
