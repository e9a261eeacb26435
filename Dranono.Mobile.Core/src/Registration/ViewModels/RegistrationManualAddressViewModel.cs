/*
 * Manual address form with five validated controls: postcode, name/number, street, city and a
 * county picker. Every control reports validation to ValidationUpdate, which recomputes the one
 * flag that enables the confirm button. Initialize refills the controls from an address already in
 * the registration request, so returning to the screen keeps earlier input. On confirm, the
 * entries plus a fixed country and time zone are written into the request. If a redirect
 * destination was supplied, the request is handed over in the redirect data. Otherwise it is
 * submitted to the registration service, and only a successful response leads to the confirmation
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;

using Dranono.Mobile.Core.Common.Controls.EntryValidations;
using Dranono.Mobile.Core.Registration.ViewModels.Base;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Lookup;
using Dranono.Mobile.Services.Common.Models.Request;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;
using Dranono.Mobile.Shared.Common.Extensions;
using Dranono.Mobile.Shared.Common.Helpers;
using Refit;

namespace Dranono.Mobile.Core.Registration.ViewModels
{
    public class RegistrationManualAddressViewModel : BaseRegistrationViewModel
    {
        #region Controls

        public StringEntryValidation PostcodeEntry { get; set; }
        public StringEntryValidation NameNumberEntry { get; set; }
        public StringEntryValidation StreetEntry { get; set; }
        public StringEntryValidation CityEntry { get; set; }
        public PickerStringKeyValuePairValidation CountyPicker { get; set; }

        #endregion

        #region Fields

        private bool _isConfirmButtonEnabled;
        /// <summary>
        /// Used only by CompleteRegistration to submit the finished request.
        /// </summary>
        private readonly IRegistrationService _registrationService;

        #endregion

        #region ICommands

        /// <summary>
        /// Like the other commands here, the getter creates a new command instance on every read.
        /// </summary>
        public IMvxAsyncCommand ConfirmationCommand => new MvxAsyncCommand(this.ConfirmAddress);

        #endregion

        /// <summary>
        /// The controls are built in the constructor so that they exist before Initialize writes
        /// values into them.
        /// </summary>
        public RegistrationManualAddressViewModel(IPostcodeValidatorService postcodeValidatorService, IRegistrationService registrationService)
        {
            this._registrationService = registrationService;
            this.PageTitle = "Find address";

            SetupInputControls(postcodeValidatorService);
        }

        private void SetupInputControls(IPostcodeValidatorService postcodeValidatorService)
        {
            // Each entry is required, starts empty and routes its validation result to
            // ValidationUpdate. Only the validation method differs between entries. The postcode
            // entry uses the injected validator service.
            this.PostcodeEntry = new StringEntryValidation(isRequired: true,
                                                         entryValue: string.Empty,
                                                         passedImage: string.Empty,
                                                         failedImage: string.Empty,
                                                         emptyImage: string.Empty,
                                                         errorAfterValue: true)
                                {
                                    ValidationMethod = postcodeValidatorService.ValidatePostCode,
                                    ValidationUpdate = this.ValidationUpdate
                                };

            this.NameNumberEntry = new StringEntryValidation(isRequired: true,
                                                         entryValue: string.Empty,
                                                         passedImage: string.Empty,
                                                         failedImage: string.Empty,
                                                         emptyImage: string.Empty,
                                                         errorAfterValue: true)
                                  {
                                      ValidationMethod = FormValidationHelper.ValidateAddressItemWithNumbers,
                                      ValidationUpdate = this.ValidationUpdate
                                  };

            // Street needs only some non-whitespace text, unlike name/number and city, which use
            // FormValidationHelper rules.
            this.StreetEntry = new StringEntryValidation(isRequired: true,
                                                         entryValue: string.Empty,
                                                         passedImage: string.Empty,
                                                         failedImage: string.Empty,
                                                         emptyImage: string.Empty,
                                                         errorAfterValue: true)
                               {
                                   ValidationMethod = (value) => !string.IsNullOrWhiteSpace(value),
                                   ValidationUpdate = this.ValidationUpdate
                               };

            this.CityEntry = new StringEntryValidation(isRequired: true,
                                                       entryValue: string.Empty,
                                                       passedImage: string.Empty,
                                                       failedImage: string.Empty,
                                                       emptyImage: string.Empty,
                                                       errorAfterValue: true)
                             {
                                 ValidationMethod = FormValidationHelper.ValidateAddressItem,
                                 ValidationUpdate = this.ValidationUpdate
                             };

            // The picker list is the county lookup table with a prompt item placed at index 0. The
            // prompt's value is CountyErrorText, which is exactly what ValidateCounty rejects, so
            // the prompt can be shown but never accepted.
            var countiesList = AddressLookups.Counties.Select(c => new StringKeyValuePair(key: c.Key, value: c.Value)).ToList(); ;
            countiesList.Insert(0,
                                new StringKeyValuePair(key: "selectPrompt", value: CountyErrorText));

            this.CountyPicker = new PickerStringKeyValuePairValidation(isRequired: true,
                                                                       entryValue: null,
                                                                       passedImage: string.Empty,
                                                                       failedImage: string.Empty,
                                                                       emptyImage: string.Empty,
                                                                       errorAfterValue: true)
                                {
                                    ItemsSource = countiesList,
                                    ValidationUpdate = this.ValidationUpdate,
                                    ValidationMethod = this.ValidateCounty
                                };
        }

        public override Task Initialize()
        {
            // populate controls if views have been revisited
            if (this.RegistrationRequest?.Address != null)
            {
                this.NameNumberEntry.EntryValue = this.RegistrationRequest.Address.Line1;
                this.StreetEntry.EntryValue = this.RegistrationRequest.Address.Line2;
                this.CityEntry.EntryValue = this.RegistrationRequest.Address.Town;
                // Only the county's display value is stored (see ConfirmAddress), so the picker
                // entry is rebuilt using that text as both key and value.
                this.CountyPicker.EntryValue = new StringKeyValuePair(key: this.RegistrationRequest.Address.County,
                                                                      value: this.RegistrationRequest.Address.County);
                this.PostcodeEntry.EntryValue = this.RegistrationRequest.Address.Postcode;
                // Called explicitly so the confirm button state matches the restored values at
                // once.
                this.ValidationUpdate();
            }
            else
            {
                // With no stored address, the picker starts on the prompt item. ValidateCounty
                // fails for it, so the confirm button stays disabled until a real county is
                // chosen.
                CountyPicker.EntryValue = CountyPicker.ItemsSource.FirstOrDefault();
            }

            return base.Initialize();
        }

        /// <summary>
        /// Compares by value text only, so any item whose Value equals CountyErrorText is rejected.
        /// </summary>
        private bool ValidateCounty(StringKeyValuePair arg)
        {
            return !arg.Value.Equals(CountyErrorText);
        }

        #region Methods

        private async Task ConfirmAddress()
        {
            // A missing request or address is created here, so the assignments below never
            // dereference null.
            if (this.RegistrationRequest == null)
            {
                this.RegistrationRequest = new RegistrationRequestModel();
            }

            if (this.RegistrationRequest.Address == null)
            {
                this.RegistrationRequest.Address = new RegistrationRequestModel.AddressModel();
            }

            // The postcode is reformatted on save, so the stored form can differ from what was
            // typed.
            this.RegistrationRequest.Address.Postcode = this.PostcodeEntry.EntryValue.ToPostcodeFormat();
            this.RegistrationRequest.Address.Line1 = this.NameNumberEntry.EntryValue;
            this.RegistrationRequest.Address.Line2 = this.StreetEntry.EntryValue;
            this.RegistrationRequest.Address.Town = this.CityEntry.EntryValue;
            // The county is saved as its display text, or null if the picker has no entry.
            this.RegistrationRequest.Address.County = this.CountyPicker.EntryValue?.Value;
            this.RegistrationRequest.Address.Country = "United Kingdom";
            this.RegistrationRequest.Address.TimeZone = "Europe/London";


            // The redirect path hands the request to another screen without submitting it.
            // NavigateTo is not awaited.
            if (this.RedirectDestination != null)
            {
                // Any earlier "RegistrationRequest" entry is removed first, so the Add below never
                // meets an existing key when the screen is confirmed more than once.
                if (this.RedirectData.ContainsKey("RegistrationRequest"))
                {
                    this.RedirectData.Remove("RegistrationRequest");
                }

                this.RedirectData.Add("RegistrationRequest", this.RegistrationRequest);

                this._navigationService.NavigateTo(this.RedirectDestination, this.RedirectData);
            }
            else
            {
                // When CompleteRegistration returns false, it has already shown its alert, and the
                // user stays on this screen to try again.
                if (await CompleteRegistration())
                {
                    await this._navigationService.NavigateWithClearStack<RegistrationConfirmationViewModel>();
                }
            }

            // Tracked on every path through this method, including a failed or skipped
            // registration.
            this._eventTrackerService.TrackEvent("Reg_ManualAddress_ConfirmedAddress");
        }

        /// <summary>
        /// Each of the four text entries must be non-empty and valid. The county needs only
        /// IsEntryValid, because the prompt item already fails validation.
        /// </summary>
        private void ValidationUpdate()
        {
            this.IsConfirmButtonEnabled = !string.IsNullOrEmpty(NameNumberEntry.EntryValue)
                                          && NameNumberEntry.IsEntryValid
                                          && !string.IsNullOrEmpty(PostcodeEntry.EntryValue)
                                          && PostcodeEntry.IsEntryValid
                                          && !string.IsNullOrEmpty(StreetEntry.EntryValue)
                                          && StreetEntry.IsEntryValid
                                          && !string.IsNullOrEmpty(CityEntry.EntryValue)
                                          && CityEntry.IsEntryValid
                                          && CountyPicker.IsEntryValid;
        }

        /// <summary>
        /// All four parts of the request must be present. Only Address is filled on this screen.
        /// </summary>
        public bool CanCompleteRegistration()
        {
            return this.RegistrationRequest != null
                   && this.RegistrationRequest.Address != null
                   && this.RegistrationRequest.Contact != null
                   && this.RegistrationRequest.User != null;
        }

        /// <summary>
        /// Returns true only when the service answers with non-null content and a success status.
        /// Returns false without any alert if CanCompleteRegistration fails, and returns false
        /// after an alert on a failed response or any exception.
        /// </summary>
        public async Task<bool> CompleteRegistration()
        {
            try
            {
                if (this.CanCompleteRegistration())
                {
                    // The loading dialog is hidden in finally, on every exit, but only after any
                    // alert awaited in the try or catch has completed.
                    this._messageDialog.ShowLoadingDialog(string.Empty);
                    ApiResponse<string> response = await this._registrationService.Register(this.RegistrationRequest);

                    // A null response, null content or non-success status all count as failure.
                    // With a null response, the tracked exception is null.
                    if (response?.Content == null || !response.IsSuccessStatusCode)
                    {
                        this._eventTrackerService.TrackException(
                                                                response?.FailedException(),
                                                                Services.Common.Enums.EventAreaTypes.Registration,
                                                                nameof(RegistrationManualAddressViewModel) + "." + nameof(CompleteRegistration),
                                                                "Response",
                                                                AppGlobals.ToDictionary(true));

                        await this._messageDialog.AlertAsync("It’s not you, it’s us. We’re working on getting this fixed. Please try again later.", "Sorry! Something’s gone wrong");
                        return false;
                    }

                    return true;
                }
            }
            catch
            {
                // Any exception from the call, including a network failure, ends here and leads to
                // the final return false.
                await this._messageDialog.AlertAsync("Please check your connection and try again.", "Whoops! Something’s gone wrong");
            }
            finally
            {
                this._messageDialog.HideLoadingDialog();
            }

            return false;
        }

        #endregion Methods

        #region Bindings

        public bool IsConfirmButtonEnabled
        {
            get => this._isConfirmButtonEnabled;
            set => RaiseAndUpdate(ref _isConfirmButtonEnabled, value);
        }

        public string NameNumberErrorText => "Please enter a valid number/name";

        public string StreetErrorText => "Please enter a valid street";

        public string CityErrorText => "Please enter a valid city";

        public string PostCodeErrorText => "Please enter a valid postcode";

        /// <summary>
        /// This text is used three ways: as the prompt item's value, as the marker ValidateCounty
        /// rejects and as the error message. Changing it keeps all three consistent.
        /// </summary>
        public string CountyErrorText => "Please select a county";
        #endregion
    }
}
