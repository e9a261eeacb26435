/*
 * A view model for a privacy settings screen that loads the user's analytics data-tracking
 * preference and marketing consents, lets the user change them, and saves the changes. Initialize
 * reads the saved tracking preference and fetches the logged-in user's marketing preferences. It
 * flattens them into one list with title rows and publishes it on the main thread. It also keeps
 * baselines of both values. SavePreferencesCommand runs SaveConsent, which sends only the consents
 * whose ConsentGiven differs from the baseline, applies the tracking choice and logs
 * before-and-after analytics. The baseline fields are shared by load, save and tracking, so saving
 * relies on Initialize having run first.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Account.Models.Domain;
using Dranono.Mobile.Services.Account.Models.Extensions;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Dranono.Mobile.Services.Account.Services;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models;
using System;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dranono.Mobile.Core.Account.ViewModels
{
    public class AccountPrivacyViewModel : NativeBaseViewModel
    {
        private readonly IPrivacyAnalyticsService _privacyAnalyticsService;
        private readonly IMarketingPreferencesService _marketingPreferencesService;
        /// <summary>
        /// Shown as a toast both when loading the consents returns false and when Initialize
        /// throws.
        /// </summary>
        private const string GetConsentsErrorMessage = "Some privacy settings are unavailable, please try again later.";
        /// <summary>
        /// TrackSaveFailed reports the member's name, not its number, so renaming a member changes
        /// the logged "Reason" value.
        /// </summary>
        private enum SaveFailedReason
        {
            CantLoad,
            SaveFailed,
            CantSaveNow,
            Exception,
            None
        }
        
        /// <summary>
        /// Shallow copies of the consents as loaded, or as last sent, title rows included.
        /// GetUpdatedConsents and TrackSaveSuccess compare the live MarketingConsents against these
        /// copies.
        /// </summary>
        private IEnumerable<ConsentModel> _marketingConsentOriginal;
        /// <summary>
        /// Built as a new pair so it is a separate object from SelectedDataTrackingType. It is set
        /// only in Initialize, so every save compares against the preference as it was when the
        /// screen opened.
        /// </summary>
        private IntegerValuePair _dataTrackingOriginal;
        private readonly ITaskRunner _taskRunner;
        private ObservableCollection<ConsentModel> _marketingConsents;
        private IList<IntegerValuePair> _dataTrackingTypes;
        private IntegerValuePair _selectedDataTrackingType;
        private bool _showMarketingConsents;

        [WatchConnection]
        public ICommand SavePreferencesCommand => new MvxAsyncCommand(SaveConsent);

        public AccountPrivacyViewModel(IPrivacyAnalyticsService privacyAnalyticsService, IMarketingPreferencesService marketingPreferencesService, ITaskRunner taskRunner)
        {
            _privacyAnalyticsService = privacyAnalyticsService;
            _marketingPreferencesService = marketingPreferencesService;
            _taskRunner = taskRunner;
            PageTitle = "Privacy Settings";
        }

        public override async Task Initialize()
        {
            try
            {
                DataTrackingTypes = _privacyAnalyticsService.PreferencePairList;
                var savedPreference = _privacyAnalyticsService.GetSavedPreference();
                // The baseline copies the saved preference's value and display text before the
                // same object becomes the selection.
                _dataTrackingOriginal = new IntegerValuePair(savedPreference.Value, savedPreference.DisplayValue);
                SelectedDataTrackingType = savedPreference;

                var success =
                    await PopulateSalesforceMarketingConsents();

                // A false result leaves ShowMarketingConsents false, so a later save skips the
                // marketing update entirely.
                if (!success)
                    _messageDialog.ShowToast(GetConsentsErrorMessage);

                _eventTrackerService.TrackEvent("Privacy_Entered", null);
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.CreateAccount, "AccountPrivacyViewModel.Initialize", "Response", AppGlobals.ToDictionary(true));
                _messageDialog.ShowToast(GetConsentsErrorMessage);
            }
            finally
            {
                // Runs on success, failure and exception alike, so the busy and loading flags are
                // always cleared on the main thread.
                _taskRunner.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    IsInitialised = true;
                    IsLoadingMore = false;
                });
            }
        }

        /// <summary>
        /// Returns false, publishing nothing, if there is no user id, the response failed or has no
        /// content, or any item lacks records or yields no consents. One bad item discards all of
        /// them. For example, with three items where the second has zero records, it returns false
        /// even though the first was already processed. An empty Content also ends in false at the
        /// final check.
        /// </summary>
        private async Task<bool> PopulateSalesforceMarketingConsents()
        {
            var loggedInUserPublicUserId = AuthenticationHelper.LoggedInUser.PublicUserId;
            if (loggedInUserPublicUserId == null)
            {
                return false;
            }

            var customerPreferenceResult =
                await _marketingPreferencesService.GetMarketingPreferences(
                    MarketingPreferencesOptionsHelper.NoRetryUserTaskJson,
                    loggedInUserPublicUserId.Value.ToString());

            if (customerPreferenceResult.Content == null || !customerPreferenceResult.IsSuccessStatusCode)
            {
                return false;
            }

            var consentModels = new List<ConsentModel>();

            foreach (var item in customerPreferenceResult.Content)
            {
                MarketingConsentModel model = null;

                if (item?.CustomerPreference?.Records != null)
                {
                    if (item.CustomerPreference?.Records.Count > 0)
                    {
                        // Records are sorted by Type before being turned into a consent model, so
                        // the consent order follows Type.
                        model = item?.CustomerPreference.Records.OrderBy(x => x.Type).ToList().GetMarketingConsentModel();
                    }
                    else
                    {
                        return false; 
                    }
                }
                else
                {
                    return false;
                }
                
                if (model?.Consents != null && model.Consents.Any())
                {

                    var modelConsents = InsertMarketingTitle(model.Consents);

                    if (modelConsents == null)
                    {
                        return false;
                    }

                    consentModels.AddRange(modelConsents);
                }
                else
                {
                    return false;
                }
            }

            if (!consentModels.Any())
                return false;

            // The bound properties are set on the main thread. ShowMarketingConsents becomes true
            // only here.
            _taskRunner.BeginInvokeOnMainThread(() =>
            {
                MarketingConsents = new ObservableCollection<ConsentModel>(consentModels);
                ShowMarketingConsents = true;
            });

            // The snapshot is taken from the loaded list, as the main-thread update may not have
            // run yet; it holds shallow copies so later toggles on the live items do not alter the
            // baseline.
            _marketingConsentOriginal = new List<ConsentModel>(consentModels.Select(c => c.ShallowCopy()));

            return true;
        }

        /// <summary>
        /// Walks the consents in order, and each time GroupTitle differs from the previous item's,
        /// inserts a title row (IsTitle, ConsentKey "Title") before that item. A(g1), B(g1), C(g2)
        /// gives [Title g1, A, B, Title g2, C]. A(g1), C(g2), B(g1) gives three titles, because
        /// only adjacent items are compared. Null or empty input returns an empty list.
        /// </summary>
        private IEnumerable<ConsentModel> InsertMarketingTitle(IEnumerable<ConsentModel> consentModels)
        {
            if (consentModels == null || !consentModels.Any())
            {
                return new List<ConsentModel>();
            }

            var titleGroupName = string.Empty;

            // Titles are inserted into this copy while the other copy is iterated, so the
            // insertions never shift the indexes of the loop.
            var originalCollection = new List<ConsentModel>(consentModels);
            var consentCollection = new List<ConsentModel>(consentModels);

            for (var i = 0; i < consentCollection.Count; i++)
            {
                var currentItem = consentCollection[i];

                if (!titleGroupName.Equals(currentItem.GroupTitle))
                {
                    var item = new ConsentModel
                    {
                        GroupTitle = currentItem.GroupTitle,
                        IsTitle = true,
                        ConsentKey = "Title"
                    };

                    titleGroupName = currentItem.GroupTitle;
                    // FindIndex searches the growing copy and takes the first matching key, so the
                    // title goes just before that consent's current position.
                    var position = originalCollection.FindIndex(x => x.ConsentKey == currentItem.ConsentKey);

                    originalCollection.Insert(position, item);
                }
            }

            return originalCollection;
        }

        private bool _canSetConsent = true;
        private string _saveButtonText = "Save";
        private string _titleText = "A great service made better";

        /// <summary>
        /// Closes without saving, logging CantLoad, when CanSetConsent is false. Otherwise the
        /// loading dialog wraps the update and is hidden before any toast. The tracking preference
        /// is saved even when the marketing update fails, but the screen stays open with a toast.
        /// An exception shows the same toast, logs the failure and keeps the screen open.
        /// </summary>
        private async Task SaveConsent()
        {
            try
            {
                if (!CanSetConsent)
                {
                    CloseAndContinue(SaveFailedReason.CantLoad);
                    return;
                }

                bool marketingSaveSuccessful = false;

                _messageDialog.ShowLoadingDialog("Processing...", MessageDialogMaskType.Strong);

                try
                {
                    var success =
                        await UpdateSalesforceMarketingConsents();

                    // With marketing hidden this is true regardless of the update. With it shown,
                    // it equals the update's result.
                    marketingSaveSuccessful = !ShowMarketingConsents || success;

                    // Must run before SavePreference: it compares against the stored preference,
                    // and saving first would make both sides equal, so tracking would never be
                    // toggled.
                    EnableBasicAnalyticsTracking();
                    _privacyAnalyticsService.SavePreference(SelectedDataTrackingType);

                    TrackSaveSuccess();
                }
                finally
                {
                    _messageDialog.HideLoadingDialog();
                }

                if (!marketingSaveSuccessful)
                {
                    _messageDialog.ShowToast("One or more of your privacy settings could not be updated at this time, please try again later");
                }
                else
                {
                    CloseAndContinue(SaveFailedReason.None);
                }
            }
            catch (Exception error)
            {
                _logger.Error(error, "Error in SaveConsent");
                _messageDialog.ShowToast("One or more of your privacy settings could not be updated at this time, please try again later");
                _eventTrackerService.TrackException(error, EventAreaTypes.NativeRegister, "MarketingConsentPopupViewModel.SaveConsent");
                TrackSaveFailed(SaveFailedReason.Exception);
            }
        }

        /// <summary>
        /// The selected Value is cast to AnalyticsPreference. Moving from Basic to any other choice
        /// calls DisableTracking, and moving to Basic from any other calls EnableTracking. An
        /// unchanged preference, or one change between two non-Basic choices, leaves tracking
        /// alone.
        /// </summary>
        private void EnableBasicAnalyticsTracking()
        {
            var isCurrentlyOptedOut = _privacyAnalyticsService.GetSavedPreferenceAsType() == AnalyticsPreference.Basic;
            var newPreference = (AnalyticsPreference)SelectedDataTrackingType.Value;

            if (isCurrentlyOptedOut && newPreference != AnalyticsPreference.Basic)
            {
                _eventTrackerService.DisableTracking();
            }
            else if (!isCurrentlyOptedOut && newPreference == AnalyticsPreference.Basic)
            {
                _eventTrackerService.EnableTracking();
            }
        }

        /// <summary>
        /// Logs a Privacy_CouldNotSave event with the given reason, None included, and then closes
        /// the screen.
        /// </summary>
        private void CloseAndContinue(SaveFailedReason failedReason)
        {
            TrackSaveFailed(failedReason);
            _navigationService.Close(this);
        }

        private void TrackSaveFailed(SaveFailedReason failedReason)
        {
            var attributes = new Dictionary<string, string>
            {
                { "Reason", Enum.GetName(typeof(SaveFailedReason), failedReason) }
            };

            _eventTrackerService.TrackEvent("Privacy_CouldNotSave", attributes);
        }

        /// <summary>
        /// Logs "old=&gt;new" for the tracking display value and for each non-title consent, keyed
        /// MC_{key}_{text}. It runs after UpdateSalesforceMarketingConsents, which replaces the
        /// consent baseline with the current values whenever an update is sent.
        /// </summary>
        private void TrackSaveSuccess()
        {
            var attributes = new Dictionary<string, string>
            {
                { "Data_Tracking", $"{_dataTrackingOriginal.DisplayValue}=>{_selectedDataTrackingType.DisplayValue}" }
            };

            var marketingConsentChanged = false;

            if (_marketingConsentOriginal != null)
            {
                // Title rows all share the key "Title", so only the consents themselves are
                // compared.
                foreach (var originalConsent in _marketingConsentOriginal.Where(c => !c.IsTitle))
                {
                    // Single throws unless exactly one live item has this key. Any throw here is
                    // caught by SaveConsent's outer catch.
                    var updatedConsent = _marketingConsents.Single(c => c.ConsentKey.Equals(originalConsent.ConsentKey));

                    attributes.Add(
                        $"MC_{originalConsent.ConsentKey}_{originalConsent.DisplayText}",
                        $"{originalConsent.ConsentGiven}=>{updatedConsent.ConsentGiven}");

                    if (originalConsent.ConsentGiven != updatedConsent.ConsentGiven)
                    {
                        marketingConsentChanged = true;
                    }
                }
            }

            var noChangesToSave = false;

            // With no consent toggled and the tracking value unchanged (say 1 to 1), this logs
            // No_Changes_To_Save as "True".
            if (!marketingConsentChanged && _dataTrackingOriginal.Value == _selectedDataTrackingType.Value)
            {
                noChangesToSave = true;
            }

            attributes.Add("No_Changes_To_Save", $"{noChangesToSave}");
            _eventTrackerService.TrackEvent("Privacy_Saved", attributes);
        }

        /// <summary>
        /// Returns the live items, not the baseline copies, whose ConsentGiven differs from the
        /// baseline. Keys with no live match are skipped. Baseline A=true, B=false and live A=true,
        /// B=true give [live B].
        /// </summary>
        private IEnumerable<ConsentModel> GetUpdatedConsents(IEnumerable<ConsentModel> originalConsents, IList<ConsentModel> newConsents)
        {
            var updatedConsents = new List<ConsentModel>();

            foreach (var consent in originalConsents)
            {
                var consentTo = newConsents.FirstOrDefault(x => x.ConsentKey == consent.ConsentKey);
                if (consentTo != null && consentTo.ConsentGiven != consent.ConsentGiven)
                {
                    updatedConsents.Add(consentTo);
                }
            }

            return updatedConsents;
        }

        /// <summary>
        /// Returns true when there is nothing to send, either because the section is hidden or
        /// nothing differs. Returns false with no user id, when no records are produced, or on a
        /// non-success status, which is logged as an unexpected response.
        /// </summary>
        private async Task<bool> UpdateSalesforceMarketingConsents()
        {
            if (!ShowMarketingConsents)
            {
                return true;
            }

            var loggedInUserPublicUserId = AuthenticationHelper.LoggedInUser.PublicUserId;
            if (loggedInUserPublicUserId == null)
            {
                return false;
            }

            var consentsToBeUpdated = GetUpdatedConsents(
                _marketingConsentOriginal, MarketingConsents);

            if (consentsToBeUpdated == null || !consentsToBeUpdated.Any())
            {
                return true;
            }

            var updatedCustomerPreferences =
                consentsToBeUpdated.ToList().GetUpdatedCustomerPreferenceRecords();

            if (updatedCustomerPreferences == null || updatedCustomerPreferences.Count == 0)
            {
                return false;
            }

            var json = MarketingPreferencesOptionsHelper.UserTaskJson;

            var updatedMarketingPreferencesRequestModel = new UpdatedMarketingPreferencesRequestModel
            {
                PublicUserId = AuthenticationHelper.LoggedInUser.PublicUserId.Value.ToString(),
                UpdatedCustomerPreferenceRecords = updatedCustomerPreferences
            };

            var updateCustomerPreferenceApiResponse =
                await _marketingPreferencesService.UpdateMarketingPreferences(json, updatedMarketingPreferencesRequestModel);

            if (!updateCustomerPreferenceApiResponse.IsSuccessStatusCode)
            {
                _eventTrackerService.TrackUnexpectedApiResponse(updateCustomerPreferenceApiResponse);
                return false;
            }

            // On a successful send the baseline is refreshed, so saving again without changes
            // sends nothing.
            _marketingConsentOriginal = new List<ConsentModel>(MarketingConsents.Select(c => c.ShallowCopy()));
            return true;
        }

        public ObservableCollection<ConsentModel> MarketingConsents
        {
            get => _marketingConsents;
            set => RaiseAndUpdate(ref _marketingConsents, value);
        }

        public IList<IntegerValuePair> DataTrackingTypes
        {
            get => _dataTrackingTypes;
            set => RaiseAndUpdate(ref _dataTrackingTypes, value);
        }

        public IntegerValuePair SelectedDataTrackingType
        {
            get => _selectedDataTrackingType;
            set => RaiseAndUpdate(ref _selectedDataTrackingType, value);
        }

        /// <summary>
        /// True by default. When false, SaveConsent closes the screen without saving.
        /// </summary>
        public bool CanSetConsent
        {
            get => _canSetConsent;
            set => RaiseAndUpdate(ref _canSetConsent, value);
        }

        /// <summary>
        /// SaveConsent and UpdateSalesforceMarketingConsents treat false as nothing to save for
        /// marketing.
        /// </summary>
        public bool ShowMarketingConsents
        {
            get => _showMarketingConsents;
            set => RaiseAndUpdate(ref _showMarketingConsents, value);
        }

        public string SaveButtonText
        {
            get => _saveButtonText;
            set => RaiseAndUpdate(ref _saveButtonText, value);
        }

        public string TitleText
        {
            get => _titleText;
            set => RaiseAndUpdate(ref _titleText, value);
        }
    }
}
