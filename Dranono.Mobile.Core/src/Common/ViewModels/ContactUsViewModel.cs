/*
 * Backs a contact screen with a name entry, a phone entry and commands for calls, FAQs, property
 * search and callback requests. Each entry runs its own validation method, which sets the matching
 * error text, and then calls SetFormValid, so IsFormValid follows every edit. Submitting
 * revalidates both entries together, sends their values through the callback service and, on
 * success, clears them and shows a snackbar. The call commands open tel: URIs built from
 * SiteConfig numbers and record a tracking event after the dialer is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Controls.EntryValidations;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Request;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class ContactUsViewModel : NativeBaseViewModel
    {
        private readonly IPhoneNumberValidationService _phoneNumberValidation;

        private readonly ICallbackService _callbackService;

        public ContactUsViewModel(
            IPhoneNumberValidationService phoneNumberValidation,
            ICallbackService callbackService)
        {
            _phoneNumberValidation = phoneNumberValidation;
            // The validation service must be stored before InstantiateEntryValidations runs,
            // because the phone entry copies this field when it is built.
            _callbackService = callbackService;
            PageTitle = "Contact Us";

            FindPropertyCommand = new MvxAsyncCommand(FindProperty);
            PPSCallCommand = new MvxAsyncCommand(CallPPS);
            SalesCallCommand = new MvxAsyncCommand(CallSales);
            LettingsCallCommand = new MvxAsyncCommand(CallLettings);
            CallbackCommand = new MvxAsyncCommand(RequestCallback);
            ShowFAQCommand = new MvxAsyncCommand(ShowFAQ);

            InstantiateEntryValidations();
        }

        private async Task ShowFAQ()
        {
            var parameters = new Dictionary<string, object>
            {
                {"PageTitle", "FAQs"},
                {"Url", _urlProvider.WebsiteFAQs}
            };

            await _navigationService.Navigate<NativeWebViewModel>(parameters);
            
            _eventTrackerService.TrackEvent("MyAccount_ClickedTermsOfUse");
        }

        public MvxAsyncCommand FindPropertyCommand { get; private set; }

        public MvxAsyncCommand PPSCallCommand { get; private set; }

        public MvxAsyncCommand SalesCallCommand { get; private set; }

        public MvxAsyncCommand LettingsCallCommand { get; private set; }

        public MvxAsyncCommand CallbackCommand { get; private set; }

        public MvxAsyncCommand ShowFAQCommand { get; private set; }

        /// <summary>
        /// The name entry validates synchronously through ValidationMethod, while the phone entry
        /// uses ValidationMethodAsync because its check awaits the validation service.
        /// </summary>
        private void InstantiateEntryValidations()
        {
            NameEntry = new StringEntryValidation(isRequired: true, "", "", "", "", true)
            {
                ValidationMethod = ValidateFullName,
                ValidationUpdate = SetFormValid
            };

            NumberEntry = new PhoneNumberEntryValidation(
                isRequired: true, "", "", "", "", true,
                ContactNumberType.DranonoProperty)
            {
                ValidationMethodAsync = ValidatePhoneNumber,
                ValidationUpdate = SetFormValid,
                PhoneNumberValidationService = _phoneNumberValidation
            };
        }

        private string _nameErrorText = string.Empty;
        public StringEntryValidation NameEntry { get; set; }

        public string NameErrorText
        {
            get => _nameErrorText;
            set => RaiseAndUpdate(ref _nameErrorText, value);
        }

        /// <summary>
        /// At least two non-empty space-separated words are required, for example "Ann Lee"; a
        /// single word such as "Ann" fails.
        /// </summary>
        public bool ValidateFullName(string name)
        {
            if (!string.IsNullOrEmpty(name)
                && name.Split(" ".ToArray(), StringSplitOptions.RemoveEmptyEntries).Count() > 1)
            {
                NameErrorText = string.Empty;
                return true;
            }

            NameErrorText = "Full name is required";
            return false;
        }

        /// <summary>
        /// Starts as null, unlike the name error text, and gets a value only after the first phone
        /// validation.
        /// </summary>
        private string _numberErrorText;
        public PhoneNumberEntryValidation NumberEntry { get; set; }

        public string NumberErrorText
        {
            get => _numberErrorText;
            set => RaiseAndUpdate(ref _numberErrorText, value);
        }

        /// <summary>
        /// Empty input and a number the service rejects both set the same error text, so the
        /// message cannot tell them apart.
        /// </summary>
        public async Task<bool> ValidatePhoneNumber(string number)
        {
            // Empty input is rejected before the validation service is called.
            if (string.IsNullOrEmpty(number))
            {
                NumberErrorText = "Please enter a valid number";
                return false;
            }

            var valid = await _phoneNumberValidation.ValidatePhoneNumber(number);
            
            if(valid)
                NumberErrorText = string.Empty;
            else
                NumberErrorText = "Please enter a valid number";

            return valid;
        }

        private bool _isFormValid;

        public bool IsFormValid
        {
            get => _isFormValid;
            set => RaiseAndUpdate(ref _isFormValid, value);
        }

        /// <summary>
        /// Both entries need a non-empty value and a passing validation; this runs after either
        /// entry updates its validation.
        /// </summary>
        private void SetFormValid()
        {
            IsFormValid = !string.IsNullOrEmpty(NameEntry.EntryValue) && NameEntry.IsEntryValid &&
                          !string.IsNullOrEmpty(NumberEntry.EntryValue) && NumberEntry.IsEntryValid;
        }

        private async Task RequestCallback()
        {
            // Both fields are revalidated before sending, so that untouched or stale entries
            // cannot pass the form.
            if (!await CanContinue())
                return;
            
            // The event is recorded once both entries pass, before the request is sent, so it also
            // counts requests that later fail.
            _eventTrackerService.TrackEvent("Contact_SubmitCallBackRequest");
            
            var request = new ContactUsRequestModel
            {
                Name = NameEntry.EntryValue,
                ContactNumber = NumberEntry.EntryValue
            };

            // A failed status passes operation.Error to the error handler and returns early,
            // skipping the clearing and the snackbar.
            var operation = await _callbackService.Request(request);

            if (!operation.IsSuccessStatusCode)
            {
                ErrorHandler.HandleServiceException(operation.Error);
                return;
            }

            // The fields are cleared only after a successful request, so a failure keeps what the
            // user typed.
            this.NameEntry.EntryValue = "";
            this.NumberEntry.EntryValue = "";

            _messageDialog.ShowSnackbar("Thank you. We'll be in touch soon.", null);
        }
        
        /// <summary>
        /// Task.WhenAll starts both revalidations together, and the validity flags are read only
        /// after both have finished, so a slow phone check is still counted.
        /// </summary>
        private async Task<bool> CanContinue()
        {
            await Task.WhenAll(NameEntry.RevalidateAsync(), NumberEntry.RevalidateAsync());
            return NameEntry.IsEntryValid && NumberEntry.IsEntryValid;
        }

        private async Task FindProperty()
        {
            _eventTrackerService.TrackEvent("Contact_NavigateTo_PropertySearch");
            // Android navigates directly; iOS invokes an action set by the view, and on any other
            // platform nothing happens.
            if (_deviceService.IsAndroid())
            {
                await this._navigationService.Navigate<PropertySearch.ViewModels.PropertySearchViewModel>();
            }
            else if(_deviceService.IsiOS())
            {
                this.NavigateToPropertySearchAction();
            }
        }

        private Action _navigateToPropertySearchAction;

        /// <summary>
        /// The view sets this action, and the iOS branch of FindProperty calls it instead of
        /// navigating.
        /// </summary>
        public Action NavigateToPropertySearchAction
        {
            get => _navigateToPropertySearchAction;
            set => RaiseAndUpdate(ref _navigateToPropertySearchAction, value);
        }

        /// <summary>
        /// A configured number of "0123 456" becomes the URI "tel:0123456".
        /// </summary>
        private async Task CallPPS()
        {
            // Spaces are stripped from the number before it is put into the tel: URI.
            await _deviceService.OpenUri(new Uri($"tel:{SiteConfig.PostSalesSupportPhoneNumber.Replace(" ", "")}"));
            _eventTrackerService.TrackEvent("Contact_PSSCall");
        }

        /// <summary>
        /// Builds the tel: URI the same way as CallPPS, but from the call centre number.
        /// </summary>
        private async Task CallSales()
        {
            await _deviceService.OpenUri(new Uri($"tel:{SiteConfig.CallCentrePhoneNumber.Replace(" ", "")}"));
            _eventTrackerService.TrackEvent("Contact_SalesCall");
        }

        /// <summary>
        /// Builds the tel: URI the same way as CallPPS, but from the lettings number.
        /// </summary>
        private async Task CallLettings()
        {
            await _deviceService.OpenUri(new Uri($"tel:{SiteConfig.LettingsPhoneNumber.Replace(" ", "")}"));
            _eventTrackerService.TrackEvent("Contact_LettingsCall");
        }
    }
}
