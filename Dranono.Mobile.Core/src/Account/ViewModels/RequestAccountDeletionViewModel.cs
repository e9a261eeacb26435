/*
 * Backs the delete-account form: the user picks a reason from
 * RequestAccountDeletionReasonModel.Reasons, may add details of up to 240 characters, and sends
 * the request through the account service. Setting CancellationDetails recomputes
 * CharactersRemaining, which in turn sets IsSendRequestEnabled, while reason changes go through
 * SetFormValid. The send command checks login and IsSendRequestEnabled again before it builds the
 * request model and the analytics data. Success moves to the confirmation screen; failures and
 * exceptions are recorded through the event tracker.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Controls.EntryValidations;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Account.Enums;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;
using MvxAsyncCommand = MvvmCross.Commands.MvxAsyncCommand;

namespace Dranono.Mobile.Core.Account.ViewModels
{
    public class RequestAccountDeletionViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Limit for the details text; CharactersRemaining starts at this value, so an untouched
        /// form reports 240 left.
        /// </summary>
        private const int CharacterLimit = 240;
        public IMvxAsyncCommand SendDeletionRequestCommand => new MvxAsyncCommand(NavigateToConfirmation);
        public IMvxAsyncCommand ShowTermsOfUseCommand => new MvxAsyncCommand(ShowTermsOfUse);
        
        private readonly IAccountService _accountService;
        
        public PickerEntryValidation SelectAccountDeletionReason { get; set; }
        
        private bool _isSendRequestEnabled;
        public bool IsSendRequestEnabled
        {
            get => _isSendRequestEnabled;
            set => RaiseAndUpdate(ref _isSendRequestEnabled, value);
        }

        private bool _isEntryFieldEnabled;
        public bool IsEntryFieldEnabled
        {
            get => _isEntryFieldEnabled;
            set => RaiseAndUpdate(ref _isEntryFieldEnabled, value);
        }

        private string _cancellationDetails = String.Empty;
        public string CancellationDetails
        {
            get => _cancellationDetails;
            set
            {
                SetProperty(ref _cancellationDetails, value);
                // Example: 250 characters gives -10, which turns sending off; exactly 240
                // characters gives 0, which still allows sending.
                CharactersRemaining = CharacterLimit - CancellationDetails.Length;
            }
        }

        private int _charactersRemaining = CharacterLimit;
        public int CharactersRemaining
        {
            get => _charactersRemaining;
            set
            {
                SetProperty(ref _charactersRemaining, value);
                // Here the send state comes from the count alone; SetFormValid is where the
                // selected reason is also taken into account.
                IsSendRequestEnabled = value >= 0;
            }
        }
        
        public RequestAccountDeletionViewModel(IAccountService accountService)
        {
            _accountService = accountService;

            PageTitle = "Delete account";
            
        }

        /// <summary>
        /// The picker is built in Start and not in the constructor, so any code that reads
        /// SelectAccountDeletionReason before Start sees null.
        /// </summary>
        public override void Start()
        {
            SelectAccountDeletionReason = new PickerEntryValidation(true, "", "", "", true)
            { 
                ItemsSource = RequestAccountDeletionReasonModel.Reasons,
                ValidationUpdate = SetFormValid
            };
            SelectAccountDeletionReason.EntryValue = RequestAccountDeletionReasonModel.Reasons[0];
        }

        private void SetFormValid()
        {
            // With no selection, both flags keep their current values.
            if (SelectAccountDeletionReason.EntryValue == null) return;

            // A reason whose Value is -1 turns off both the details field and sending. Any other
            // value turns the field on, and sending also needs CharactersRemaining to be at least
            // 0.
            IsEntryFieldEnabled = SelectAccountDeletionReason.EntryValue.Value != -1;
            IsSendRequestEnabled = SelectAccountDeletionReason.EntryValue.Value != -1 && CharactersRemaining >= 0;
        }

        private async Task ShowTermsOfUse()
        {
            // Opens the privacy policy URL from _urlProvider in NativeWebViewModel, passing the
            // page title and the URL by key.
            var parameters =  new Dictionary<string, object>
            {
                { "PageTitle", "Privacy Policy" },
                { "Url", _urlProvider.WebsitePrivacyPolicy },
            };
            await _navigationService.Navigate<NativeWebViewModel>(parameters);

            // The event is tracked only after navigation returns, so an exception during
            // navigation skips it.
            _eventTrackerService.TrackEvent("MyAccount_ClickedTermsOfUse", null);
        }
        
        private async Task NavigateToConfirmation()
        {
            if (!AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                await _messageDialog.AlertAsync("You're not logged in right now.", null, "OK");
                return;
            }

            // Returns without any message when sending is off, for example when the details text
            // is over the limit.
            if (!IsSendRequestEnabled) return;

            try
            {
                // Analytics payload holding the reason label, its numeric value as text and the
                // raw details; on failure it also gets the response reason phrase and content.
                var extraData = new Dictionary<string, string>
                {
                    {"Reason", SelectAccountDeletionReason.EntryValue.DisplayValue},
                    {"ReasonValue", SelectAccountDeletionReason.EntryValue.Value.ToString()},
                    {"Details", CancellationDetails}
                };
                // The service receives only the numeric reason and the details text.
                var model = new RequestDeletionInputModel
                {
                    ReasonNumber = SelectAccountDeletionReason.EntryValue.Value,
                    ReasonText = CancellationDetails
                };
                var result = await _accountService.RequestAccountDeletion(model);
                if (result.IsSuccessStatusCode)
                {
                    // The success event is tracked after navigation completes; if navigation
                    // throws, the catch block runs and no success event is recorded.
                    await _navigationService.NavigateWithClearStack<RequestAccountDeletionConfirmationViewModel>();
                    _eventTrackerService.TrackEvent("AccountRequestAccountDeletion", extraData);
                }
                else
                {
                    // On failure the user stays on this form and the alert points to email as
                    // another way to ask.
                    await _messageDialog.AlertAsync("Sorry, we could not process your request at this time. Please email dpo@estate-agency.example to request account deletion", null, "OK");
                    extraData.Add("ReasonPhrase", result.ReasonPhrase);
                    extraData.Add("Content", result.Content);
                    _eventTrackerService.TrackEvent("AccountFailedDeletionProcess", extraData);
                }
            }
            catch (Exception e)
            {
               // Exceptions are only tracked, together with AppGlobals.ToDictionary(true); the
               // user sees no message in this case.
               _eventTrackerService.TrackException(e, EventAreaTypes.AccountRequestAccountDeletion, $"{nameof(RequestAccountDeletionViewModel)}.{nameof(NavigateToConfirmation)}", null, AppGlobals.ToDictionary(true));
            }
        } 
    }
}
