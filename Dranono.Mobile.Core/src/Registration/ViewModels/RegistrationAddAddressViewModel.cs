/*
 * Lets the user start address entry either through a postcode lookup screen or straight on the
 * manual address screen, and every path ends on the manual screen. The lookup screen gets the
 * formatted postcode and two callbacks rather than returning a result. If a lookup item is picked,
 * HandleAddressSelection copies it into the shared registration request's address before
 * forwarding. Each navigation is awaited before its analytics event is tracked.
 */
namespace Dranono.Mobile.Core.Registration.ViewModels
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using MvvmCross.Commands;

    using Dranono.Mobile.Core.Common.ViewModels;
    using Dranono.Mobile.Core.Registration.ViewModels.Base;
    using Dranono.Mobile.Shared.Common.Extensions;

    public class RegistrationAddAddressViewModel : BaseRegistrationViewModel
    {
        private string _postcode;

        /// <summary>
        /// The getter builds a new MvxAsyncCommand on every read, so a binding that reads it twice
        /// gets two separate command objects.
        /// </summary>
        public IMvxAsyncCommand PostcodeLookUpCommand => new MvxAsyncCommand(this.NavigateToAddressLookup);

        public IMvxAsyncCommand ManualAddressCommand => new MvxAsyncCommand(this.NavigateToManualAddress);

        public RegistrationAddAddressViewModel()
        {
            this.PageTitle = "Add address";
        }

        private async Task NavigateToAddressLookup()
        {
            // The lookup screen calls back into this view model: "ActionOnAddressSelection" with
            // the chosen item, or "ActionOnManualAddress" to skip straight to manual entry.
            var parameters = new Dictionary<string, object>
                             {
                                 { "Postcode", this.Postcode.ToPostcodeFormat() },
                                 { "ActionOnAddressSelection", (System.Func<AddressLookupItem, Task>)this.HandleAddressSelection },
                                 { "ActionOnManualAddress", (System.Func<Task>)this.NavigateToManualAddress }
                             };

            await this._navigationService.Navigate<AddressLookupViewModel>(parameters);
            // The event is recorded only after the awaited navigation task finishes, and is
            // skipped if Navigate throws.
            this._eventTrackerService.TrackEvent("Reg_AddAddress_StartedAddressLookUp");
        }

        /// <summary>
        /// Called by the lookup screen. RegistrationRequest.Address must already be non-null,
        /// because the fields are assigned into it directly.
        /// </summary>
        private async Task HandleAddressSelection(AddressLookupItem address)
        {
            // A null selection writes nothing, but the manual screen still opens with whatever
            // address the request already holds.
            if (address != null)
            {
                this.RegistrationRequest.Address.Line1 = address.NameNumber;
                this.RegistrationRequest.Address.Line2 = address.Street;
                this.RegistrationRequest.Address.Town = address.Town;
                this.RegistrationRequest.Address.County = address.County;
                this.RegistrationRequest.Address.Postcode = address.Postcode;
            }

            await this.NavigateToManualAddress();
        }

        private async Task NavigateToManualAddress()
        {
            // The same registration request object is passed on, so the manual screen edits the
            // data this view model filled in.
            var parameters = new Dictionary<string, object>
                             {
                                 { "RedirectDestination", this.RedirectDestination },
                                 { "RedirectData", this.RedirectData },
                                 { "RegistrationRequest", this.RegistrationRequest }
                             };

            await this._navigationService.Navigate<RegistrationManualAddressViewModel>(parameters);
            this._eventTrackerService.TrackEvent("Reg_AddAddress_StartedManualAddress");
        }

        public string Postcode
        {
            get => this._postcode;
            set => RaiseAndUpdate(ref _postcode, value);
        }
    }
}
