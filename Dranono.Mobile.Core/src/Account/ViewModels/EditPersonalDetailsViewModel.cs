/*
 * Backs a page where the signed-in customer views and edits their name, date of birth, home
 * address and phone numbers. The constructor builds one validation object per field and wires each
 * one to ValidationUpdate. Initialize then loads the stored profile, copies it into those objects
 * and marks the page initialised. After that, each validation callback checks whether every field
 * is valid and whether ShouldUpdate returns true, and enables the update button only when both
 * hold. Update maps the fields back into a request, sends it through the profile service and goes
 * back on success, while the postcode search overwrites the address fields with the chosen lookup
 * result.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Controls.EntryValidations;
using Dranono.Mobile.Core.Common.Dialogs;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Lookup;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;
using Dranono.Mobile.Shared.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Account.ViewModels
{
    /// <summary>
    /// The dialog, navigation, event tracking and logging members used below, along with PageTitle
    /// and IsInitialised, come from NativeBaseViewModel.
    /// </summary>
    public class EditPersonalDetailsViewModel : NativeBaseViewModel
    {
        readonly IProfileService _profileService;
        /// <summary>
        /// Kept as a field as well as being passed to CreateNumberValidators, because LoadPageData
        /// awaits its EnsureInitialisedAsync and each phone entry receives this instance.
        /// </summary>
        readonly IPhoneNumberValidationService _phoneNumberValidationService;
        
        /// <summary>
        /// Read and overwritten by both ShouldUpdate and ShouldUpdateUserPhoneNumber, and it keeps
        /// its value between calls; ValidationUpdate declares its own local of the same name and
        /// does not touch this field.
        /// </summary>
        bool shouldUpdate;
        /// <summary>
        /// The profile as loaded. ShouldUpdate compares the entries against it, and
        /// MapViewToCustomerProfileModel copies Country and TimeZone from it, since no entry on
        /// this page holds either.
        /// </summary>
        CustomerProfileResponseModel _customerProfileModel;
        bool _enableUpdateButton;
        string _displayMessage;
        string _postcode;

        /// <summary>
        /// Each read builds a new command whose CanExecute returns IsOnline.
        /// </summary>
        [WatchConnection]
        public IMvxAsyncCommand NavigateToPostcodeSearchCommand => new MvxAsyncCommand(NavigateToPostcodeSearch, () => IsOnline);

        /// <summary>
        /// Same pattern as the search command: a fresh command on every read, with CanExecute
        /// returning IsOnline.
        /// </summary>
        [WatchConnection]
        public IMvxAsyncCommand UpdateCommand => new MvxAsyncCommand(Update, () => IsOnline);

        public PickerEntryValidation TitleEntry { get; set; }

        public StringEntryValidation FornameEntry { get; set; }

        public StringEntryValidation MiddlenameEntry { get; set; }

        public StringEntryValidation SurnameEntry { get; set; }

        public DateTimeEntryValidation DateOfBirthEntry { get; set; }

        public StringEntryValidation PostcodeEntry { get; set; }

        public StringEntryValidation NameNumberEntry { get; set; }

        public StringEntryValidation StreetEntry { get; set; }

        public StringEntryValidation TownEntry { get; set; }

        /// <summary>
        /// The selected pair's Key is what is stored and sent as the county; its Value is used only
        /// to match an address search result.
        /// </summary>
        public PickerStringKeyValuePairValidation CountyPicker { get; set; }

        /// <summary>
        /// One entry per ContactNumberType; PrimaryContactUpdate switches which of the three is
        /// required.
        /// </summary>
        public PhoneNumberEntryValidation HomePhoneEntry { get; set; }
        public PhoneNumberEntryValidation MobilePhoneEntry { get; set; }
        public PhoneNumberEntryValidation OtherPhoneEntry { get; set; }

        /// <summary>
        /// The items come from the ContactNumberType enum, and the selection's display text is what
        /// gets stored as PrimaryContactNumber.
        /// </summary>
        public PickerEntryValidation PrimaryContactNumberEntry { get; set; }

        /// <summary>
        /// These four error texts are bindable with defaults, and nothing in this class changes
        /// them.
        /// </summary>
        string _titleErrorMessage = "Please select a title";
        public string TitleErrorMessage
        {
            get => _titleErrorMessage;
            set => RaiseAndUpdate(ref _titleErrorMessage, value);
        }

        string _firstNameErrorMessage = "Please enter your first name";
        public string FirstNameErrorMessage
        {
            get => _firstNameErrorMessage;
            set => RaiseAndUpdate(ref _firstNameErrorMessage, value);
        }

        string _middleNameErrorMessage = "Please enter your middle name if you have one";
        public string MiddleNameErrorMessage
        {
            get => _middleNameErrorMessage;
            set => RaiseAndUpdate(ref _middleNameErrorMessage, value);
        }

        string _lastNameErrorMessage = "Please enter your last name";
        public string LastNameErrorMessage
        {
            get => _lastNameErrorMessage;
            set => RaiseAndUpdate(ref _lastNameErrorMessage, value);
        }

        /// <summary>
        /// Within this class only ValidationUpdate sets it, so it stays false until the profile has
        /// loaded and the checks pass.
        /// </summary>
        public bool EnableUpdateButton
        {
            get => _enableUpdateButton;
            set => RaiseAndUpdate(ref _enableUpdateButton, value);
        }


        public string DisplayMessage
        {
            get => _displayMessage;
            set => RaiseAndUpdate(ref _displayMessage, value);
        }

        public string Postcode
        {
            get => _postcode;
            set => RaiseAndUpdate(ref _postcode, value);
        }

        /// <summary>
        /// postcodeValidatorService is not stored; only its ValidatePostCode method is kept, inside
        /// PostcodeEntry.
        /// </summary>
        public EditPersonalDetailsViewModel(IProfileService profileService,
                                            IPostcodeValidatorService postcodeValidatorService,
                                            IPhoneNumberValidationService phoneNumberValidationService)
        {
            _profileService = profileService;
            // Must be assigned before CreateNumberValidators runs, because each phone entry copies
            // this field; assigning it later would hand them null.
            _phoneNumberValidationService = phoneNumberValidationService;

            PageTitle = "Edit personal details";
            // Every entry exists once the constructor returns, so LoadPageData, CanUpdate and the
            // mapping methods dereference them without null checks.
            CreatePersonalDetailsValidators();
            CreateAddressValidators(postcodeValidatorService);
            CreateNumberValidators(phoneNumberValidationService);

        }

        void CreatePersonalDetailsValidators()
        {
            var titleCollection = TitleLookups.GetTitleList();
            // Puts a blank item with key -1 ahead of the looked-up titles.
            titleCollection.Insert(0, new IntegerValuePair(-1, string.Empty));

            TitleEntry = new PickerEntryValidation(true, "", "", "", true)
            {
                ItemsSource = titleCollection,
                ValidationUpdate = ValidationUpdate
            };

            // Forename, middle name and surname all use the same name validator and the shared
            // ValidationUpdate callback.
            FornameEntry = new StringEntryValidation(true, "", "")
            {
                ValidationMethod = FormValidationHelper.ValidateName,
                ValidationUpdate = ValidationUpdate
            };

            MiddlenameEntry = new StringEntryValidation(false, "", "")
            {
                ValidationMethod = FormValidationHelper.ValidateName,
                ValidationUpdate = ValidationUpdate
            };

            SurnameEntry = new StringEntryValidation(true, "", "")
            {
                ValidationMethod = FormValidationHelper.ValidateName,
                ValidationUpdate = ValidationUpdate
            };

            // Starts with no date; both the change check and the request skip the date of birth
            // while it has no value.
            DateOfBirthEntry = new DateTimeEntryValidation(false, default(DateTime?), "", "")
            {
                ValidationUpdate = ValidationUpdate
            };
        }

        void CreateNumberValidators(IPhoneNumberValidationService phoneNumberValidationService)
        {
            // The async validator comes from the parameter and PhoneNumberValidationService from
            // the field; both are the same instance, because the field was set from that parameter
            // first.
            HomePhoneEntry = new PhoneNumberEntryValidation(false, "", "")
            {
                ValidationMethodAsync = phoneNumberValidationService.ValidatePhoneNumber,
                ValidationUpdate = ValidationUpdate,
                PhoneNumberEntryType = ContactNumberType.Home,
                PhoneNumberValidationService = _phoneNumberValidationService
            };

            MobilePhoneEntry = new PhoneNumberEntryValidation(false, "", "")
            {
                ValidationMethodAsync = phoneNumberValidationService.ValidatePhoneNumber,
                ValidationUpdate = ValidationUpdate,
                PhoneNumberEntryType = ContactNumberType.Mobile,
                PhoneNumberValidationService = _phoneNumberValidationService
            };

            OtherPhoneEntry = new PhoneNumberEntryValidation(false, "", "")
            {
                ValidationMethodAsync = phoneNumberValidationService.ValidatePhoneNumber,
                ValidationUpdate = ValidationUpdate,
                PhoneNumberEntryType = ContactNumberType.Other,
                PhoneNumberValidationService = _phoneNumberValidationService
            };

            // Builds one item per ContactNumberType member, keyed by its integer value with the
            // member name as display text, so Mobile becomes an item displaying "Mobile".
            var contactNumberTypeCollection = Enum.GetValues(typeof(ContactNumberType))
                                                .Cast<ContactNumberType>()
                                                .Select(cnt => new IntegerValuePair((int)cnt, Enum.GetName(typeof(ContactNumberType), cnt)))
                                                .ToList();
            // Unlike the title list, this one gets no blank item. PrimaryContactUpdate is wired as
            // EntryUpdatedCallback so the phone requirements follow the selection.
            PrimaryContactNumberEntry = new PickerEntryValidation(true, "", "")
            {
                ItemsSource = contactNumberTypeCollection,
                ValidationUpdate = ValidationUpdate,
                EntryUpdatedCallback = PrimaryContactUpdate
            };
        }

        void CreateAddressValidators(IPostcodeValidatorService postcodeValidatorService)
        {
            // The postcode is checked by the injected postcode service rather than by
            // FormValidationHelper.
            PostcodeEntry = new StringEntryValidation(true, "", "")
            {
                ValidationMethod = postcodeValidatorService.ValidatePostCode,
                ValidationUpdate = ValidationUpdate
            };

            // Name/number and street share one validator, and town uses a different one.
            NameNumberEntry = new StringEntryValidation(true, "", "")
            {
                ValidationMethod = FormValidationHelper.ValidateAddressItemWithNumbers,
                ValidationUpdate = ValidationUpdate
            };

            StreetEntry = new StringEntryValidation(true, "", "")
            {
                ValidationMethod = FormValidationHelper.ValidateAddressItemWithNumbers,
                ValidationUpdate = ValidationUpdate
            };

            TownEntry = new StringEntryValidation(true, "", "")
            {
                ValidationMethod = FormValidationHelper.ValidateAddressItem,
                ValidationUpdate = ValidationUpdate
            };

            // Copies each county lookup into a StringKeyValuePair with the same key and value.
            // Picker items can then be matched by Key when loading and by Value after an address
            // search.
            var countyCollection = AddressLookups.Counties.Select(c => new StringKeyValuePair(c.Key, c.Value)).ToList();

            CountyPicker = new PickerStringKeyValuePairValidation(true, null, "", "")
            {
                ItemsSource = countyCollection,
                ValidationUpdate = ValidationUpdate
            };
        }

        /// <summary>
        /// Awaiting the load here means the page data is in place, or has failed, before
        /// initialisation completes.
        /// </summary>
        public override async Task Initialize()
        {
            await LoadPageData();
        }


        async Task LoadPageData()
        {
            try
            {
                // Completes before the profile is fetched and mapped, so the service is
                // initialised by the time the phone entries receive the stored numbers.
                await _phoneNumberValidationService.EnsureInitialisedAsync();

                _messageDialog.ShowLoadingDialog("Loading your information...", MessageDialogMaskType.Black);

                var response = await _profileService.GetCustomerProfile();

                // Content is mapped whenever it is present, whatever the status code. A null
                // response, or a successful one without content, takes neither branch, so nothing
                // is mapped or tracked.
                if (response?.Content != null)
                {
                    _customerProfileModel = response.Content;
                    MapCustomerProfileToView(_customerProfileModel);
                    // Set after mapping, so ValidationUpdate ignores any calls raised while the
                    // loaded values are assigned; from here on, each entry callback re-evaluates
                    // the button.
                    IsInitialised = true;
                }
                else if (response?.IsSuccessStatusCode == false)
                {
                    _eventTrackerService.TrackUnexpectedApiResponse(response);
                    // The finally block still hides the loading dialog on this early return.
                    return;
                }
            }
            catch (Exception e)
            {
                // A failure anywhere in the try, including EnsureInitialisedAsync or mapping, is
                // logged and tracked with a timestamp and the message. IsInitialised is not set,
                // and no alert is shown here.
                _logger.Error("Edit personal details data try load failed", e);
                var properties = new Dictionary<string, string>
                    {
                        { "TimeStamp", DateTime.Now.ToString() },
                        { "Message", e.Message }
                    };
                _eventTrackerService.TrackException(e, EventAreaTypes.Position, "EditPersonalDetails.LoadPageData",
                    e.Message, properties);
            }
            finally
            {
                // Runs on every path: success, early return or exception.
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Makes the phone entry for the chosen type required and the other two optional; choosing
        /// Mobile, for example, sets only MobilePhoneEntry.IsRequired. A null selection, or a type
        /// other than these three, leaves the flags as they were.
        /// </summary>
        void PrimaryContactUpdate()
        {
            if (PrimaryContactNumberEntry.EntryValue != null)
            {
                // The picker key is the enum's integer value, so the cast recovers the
                // ContactNumberType.
                switch ((ContactNumberType)PrimaryContactNumberEntry.EntryValue.Value)
                {

                    case ContactNumberType.Home:
                        HomePhoneEntry.IsRequired = true;
                        MobilePhoneEntry.IsRequired = false;
                        OtherPhoneEntry.IsRequired = false;
                        break;
                    case ContactNumberType.Mobile:
                        HomePhoneEntry.IsRequired = false;
                        MobilePhoneEntry.IsRequired = true;
                        OtherPhoneEntry.IsRequired = false;
                        break;
                    case ContactNumberType.Other:
                        HomePhoneEntry.IsRequired = false;
                        MobilePhoneEntry.IsRequired = false;
                        OtherPhoneEntry.IsRequired = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Callback shared by every entry. Until IsInitialised is true it does nothing; after that,
        /// the button is enabled only when CanUpdate reports all entries valid and ShouldUpdate
        /// returns true.
        /// </summary>
        void ValidationUpdate()
        {
            if (IsInitialised)
            {
                bool canUpdate = CanUpdate();

                // This local is separate from the field of the same name. It stays false when any
                // entry is invalid, and then ShouldUpdate is not called at all.
                var shouldUpdate = false;
                if (canUpdate)
                {
                    try
                    {
                        shouldUpdate = ShouldUpdate();

                    }
                    catch (Exception e)
                    {
                        // An exception during the comparison is logged and tracked, and the button
                        // is disabled rather than left in its previous state.
                        shouldUpdate = false;

                        _logger.Error(e.ToString());
                        var properties = new Dictionary<string, string>
                            {
                                { "TimeStamp", DateTime.Now.ToString() },
                                { "Message", e.Message }
                            };
                        _eventTrackerService.TrackException(e, EventAreaTypes.Position, "EditPersonalDetails.ValidationUpdate",
                            e.Message, properties);
                    }
                }

                EnableUpdateButton = shouldUpdate;
            }
        }

        /// <summary>
        /// Compares the entries with the loaded profile. The block runs only when the profile has
        /// user details, an address and non-null forename, surname, postcode, name/number, street
        /// and town, because those strings receive the Equals calls below. string.Equals is ordinal
        /// and case-sensitive, so editing "smith" to "Smith" counts as a difference.
        /// </summary>
        bool ShouldUpdate()
        {
            if (_customerProfileModel?.UserDetails != null && _customerProfileModel?.HomeAddress != null &&
                _customerProfileModel.UserDetails.Forename != null &&
                _customerProfileModel.UserDetails.Surname != null &&
                _customerProfileModel.HomeAddress.Postcode != null &&
                _customerProfileModel.HomeAddress.NameNumber != null &&
                _customerProfileModel.HomeAddress.Street != null &&
                _customerProfileModel.HomeAddress.Town != null)
            {
                // Title and primary contact are compared by display text, and county by its key. A
                // null stored value or selection for these three is compared as null.
                shouldUpdate = !(string.Equals(_customerProfileModel.UserDetails.Title, TitleEntry.EntryValue?.DisplayValue) &&
                               _customerProfileModel.UserDetails.Forename.Equals(FornameEntry.EntryValue) &&
                               _customerProfileModel.UserDetails.Surname.Equals(SurnameEntry.EntryValue) &&
                               _customerProfileModel.HomeAddress.Postcode.Equals(PostcodeEntry.EntryValue) &&
                               _customerProfileModel.HomeAddress.NameNumber.Equals(NameNumberEntry.EntryValue) &&
                               _customerProfileModel.HomeAddress.Street.Equals(StreetEntry.EntryValue) &&
                               _customerProfileModel.HomeAddress.Town.Equals(TownEntry.EntryValue) &&
                               string.Equals(_customerProfileModel.HomeAddress.County, CountyPicker.EntryValue?.Key) &&
                               string.Equals(_customerProfileModel.UserDetails.PrimaryContactNumber, PrimaryContactNumberEntry.EntryValue?.DisplayValue));

                // Checked only when nothing else has differed so far. A non-null middle name entry
                // counts as a difference when the stored one is null; otherwise the two are
                // compared case-sensitively.
                if (MiddlenameEntry.EntryValue != null && !shouldUpdate)
                {
                    if (_customerProfileModel.UserDetails.Middlename != null)
                    {
                        shouldUpdate = !MiddlenameEntry.EntryValue.Equals(_customerProfileModel.UserDetails.Middlename);
                    }
                    else
                    {
                        shouldUpdate = true;
                    }
                }

                // Checked only when a date is entered and nothing has differed so far, by
                // comparing the entry with the stored value through Equals.
                if (DateOfBirthEntry.EntryValue.HasValue && !shouldUpdate)
                {
                    shouldUpdate = !DateOfBirthEntry.EntryValue.Equals(_customerProfileModel.UserDetails.DateOfBirth);
                }

                shouldUpdate = ShouldUpdateUserPhoneNumber();
            }
            return shouldUpdate;
        }

        /// <summary>
        /// Checks the home, mobile and other numbers in turn against the stored ones, reading and
        /// writing the shouldUpdate field at each step.
        /// </summary>
        private bool ShouldUpdateUserPhoneNumber()
        {
            if (HomePhoneEntry.EntryValue != null && !shouldUpdate && _customerProfileModel.UserDetails.PhoneHome != null)
            {
                shouldUpdate = !_customerProfileModel.UserDetails.PhoneHome.Equals(HomePhoneEntry.EntryValue);
            }
            else
            {
                shouldUpdate = true;
            }

            if (MobilePhoneEntry.EntryValue != null && !shouldUpdate && _customerProfileModel.UserDetails.PhoneMobile != null)
            {
                shouldUpdate = !_customerProfileModel.UserDetails.PhoneMobile.Equals(MobilePhoneEntry.EntryValue);
            }
            else
            {
                shouldUpdate = true;
            }

            if (OtherPhoneEntry.EntryValue != null && !shouldUpdate && _customerProfileModel.UserDetails.PhoneOther != null)
            {
                shouldUpdate = !_customerProfileModel.UserDetails.PhoneOther.Equals(OtherPhoneEntry.EntryValue);
            }
            else
            {
                shouldUpdate = true;
            }

            return shouldUpdate;
        }

        /// <summary>
        /// Title and primary contact are looked up by display text and become null if they are
        /// absent from the list. County is looked up by its stored key; a key absent from the list
        /// is used as both key and display value.
        /// </summary>
        void MapCustomerProfileToView(CustomerProfileResponseModel cpm)
        {
            // Requires cpm.UserDetails and cpm.HomeAddress to be non-null; a null section throws
            // here, and LoadPageData catches and logs it.
            TitleEntry.EntryValue = TitleEntry.ItemsSource.FirstOrDefault(x => x.DisplayValue == cpm.UserDetails.Title);
            FornameEntry.EntryValue = cpm.UserDetails.Forename;
            MiddlenameEntry.EntryValue = cpm.UserDetails.Middlename;
            SurnameEntry.EntryValue = cpm.UserDetails.Surname;
            DateOfBirthEntry.EntryValue = cpm.UserDetails.DateOfBirth;
            PostcodeEntry.EntryValue = cpm.HomeAddress.Postcode;
            NameNumberEntry.EntryValue = cpm.HomeAddress.NameNumber;
            StreetEntry.EntryValue = cpm.HomeAddress.Street;
            TownEntry.EntryValue = cpm.HomeAddress.Town;
            HomePhoneEntry.EntryValue = cpm.UserDetails.PhoneHome;
            MobilePhoneEntry.EntryValue = cpm.UserDetails.PhoneMobile;
            OtherPhoneEntry.EntryValue = cpm.UserDetails.PhoneOther;

            var countyKey = cpm.HomeAddress.County;
            CountyPicker.EntryValue = CountyPicker.ItemsSource.FirstOrDefault(x => x.Key == countyKey) ?? new StringKeyValuePair(countyKey, countyKey);

            PrimaryContactNumberEntry.EntryValue = PrimaryContactNumberEntry.ItemsSource.FirstOrDefault(x => x.DisplayValue == cpm.UserDetails.PrimaryContactNumber);
        }
        /// <summary>
        /// Title and primary contact are sent as display text and county as its key, which matches
        /// how MapCustomerProfileToView looks them up.
        /// </summary>
        UpdateCustomerProfileRequestModel MapViewToCustomerProfileModel()
        {
            // Id comes from the logged-in user and Country is carried over from the loaded
            // profile. Timezone falls back to IanaTimeZone.EuropeLondon when the profile or its
            // time zone is missing.
            var requestModel = new UpdateCustomerProfileRequestModel
            {
                CustomerDetails = new UpdateCustomerProfileRequestModel.UserDetailsModel
                {
                    Id = AuthenticationHelper.LoggedInUser.Id,
                    Title = TitleEntry.EntryValue?.DisplayValue,
                    Forename = FornameEntry.EntryValue,
                    Middlename = MiddlenameEntry.EntryValue,
                    Surname = SurnameEntry.EntryValue,
                    PhoneHome = HomePhoneEntry.EntryValue,
                    PhoneMobile = MobilePhoneEntry.EntryValue,
                    PhoneOther = OtherPhoneEntry.EntryValue,
                    PrimaryContactNumber = PrimaryContactNumberEntry.EntryValue?.DisplayValue,
                },
                HomeAddress = new UpdateCustomerProfileRequestModel.HomeAddressModel
                {
                    Postcode = PostcodeEntry.EntryValue,
                    NameNumber = NameNumberEntry.EntryValue,
                    Street = StreetEntry.EntryValue,
                    Town = TownEntry.EntryValue,
                    County = CountyPicker.EntryValue?.Key,
                    Country = _customerProfileModel?.HomeAddress?.Country
                },
                Timezone = _customerProfileModel?.UserDetails?.TimeZone ?? IanaTimeZone.EuropeLondon
            };

            // DateOfBirth is left unset when no date is entered. Otherwise only the date part is
            // sent, so a value with a time of day becomes midnight of the same day.
            if (DateOfBirthEntry.EntryValue != null)
            {
                requestModel.CustomerDetails.DateOfBirth = DateOfBirthEntry.EntryValue.Value.Date;
            }

            return requestModel;
        }

        /// <summary>
        /// Passes the current postcode to the address search under the "Postcode" key and waits for
        /// its result. A null result, or anything other than an AddressLookupItem, leaves every
        /// field unchanged.
        /// </summary>
        async Task NavigateToPostcodeSearch()
        {
            var parameter = new Dictionary<string, object> { { "Postcode", PostcodeEntry.EntryValue } };

            var result = await _navigationService.NavigateWithResult<AddressSearchViewModel>(parameter);

            if (result is AddressLookupItem address)
            {
                NameNumberEntry.EntryValue = address.NameNumber;
                StreetEntry.EntryValue = address.Street;
                TownEntry.EntryValue = address.Town;
                // Unlike loading, the county here is matched by its display Value, and a county
                // absent from the list leaves the picker null instead of adding a new pair.
                CountyPicker.EntryValue = CountyPicker.ItemsSource.FirstOrDefault(x => x.Value == address.County);
                PostcodeEntry.EntryValue = address.Postcode;
            }
        }

        /// <summary>
        /// The save event is tracked first, even if the request then fails. A non-success response
        /// shows a toast and stays on the page; success goes back with a confirmation toast; an
        /// exception is logged, tracked and shown as an alert.
        /// </summary>
        async Task Update()
        {
            try
            {
                _eventTrackerService.TrackEvent("MyAccount_SavedPersonalDetails");

                var customerProfileModelRequest = MapViewToCustomerProfileModel();
                var response = await _profileService.UpdateCustomerProfile(customerProfileModelRequest);
                if (!response.IsSuccessStatusCode)
                {
                    _messageDialog.ShowToast("Something went wrong, please try again.");
                    return;
                }

                NavigateBackWithToastMessage("Successfully updated!");

            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
                var properties = new Dictionary<string, string>
                    {
                        { "TimeStamp", DateTime.Now.ToString() },
                        { "Message", e.Message }
                    };
                _eventTrackerService.TrackException(e, EventAreaTypes.Position, "EditPersonalDetails.UpdateCommand",
                e.Message, properties);

                await _messageDialog.AlertAsync("Something went wrong, please try again.");
            }
        }

        /// <summary>
        /// True only when all fourteen entries report IsEntryValid. What valid means for each
        /// entry, including the optional ones, is decided by the entry objects.
        /// </summary>
        bool CanUpdate()
        {
            return TitleEntry.IsEntryValid &&
                   FornameEntry.IsEntryValid &&
                   MiddlenameEntry.IsEntryValid &&
                   SurnameEntry.IsEntryValid &&
                   DateOfBirthEntry.IsEntryValid &&
                   NameNumberEntry.IsEntryValid &&
                   StreetEntry.IsEntryValid &&
                   PostcodeEntry.IsEntryValid &&
                   TownEntry.IsEntryValid &&
                   CountyPicker.IsEntryValid &&
                   HomePhoneEntry.IsEntryValid &&
                   MobilePhoneEntry.IsEntryValid &&
                   OtherPhoneEntry.IsEntryValid &&
                   PrimaryContactNumberEntry.IsEntryValid;
        }
    }
}
