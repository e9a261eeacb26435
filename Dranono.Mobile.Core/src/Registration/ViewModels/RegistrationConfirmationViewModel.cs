/*
 * The final registration screen: it sets ClearStackOnNavigation and records a completion event
 * when it is started.
 */
namespace Dranono.Mobile.Core.Registration.ViewModels
{
    using Dranono.Mobile.Core.Registration.ViewModels.Base;

    public class RegistrationConfirmationViewModel : BaseRegistrationViewModel
    {
        public RegistrationConfirmationViewModel()
        {
            this.PageTitle = "Confirmation";
            this.ClearStackOnNavigation = true;
        }

        public override void Start()
        {
            this._eventTrackerService.TrackEvent("Reg_RegistrationCompleted");
        }
    }
}
