/*
 * Declares navigation to an existing valuation from a list item, or to a new one.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Appointments.ViewModels.Helpers
{
    public interface IValuationNavigator
    {
        Task NavigateToValuation(AppointmentsListItemViewModel item);
        Task NavigateToNewValuation();
    }
}
