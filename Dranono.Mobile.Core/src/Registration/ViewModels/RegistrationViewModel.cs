/*
 * Runs the personal-details step of registration, with four validated entries: a title picker,
 * full name, email and contact number. Each entry is wired to a validation method and to
 * SetFormValid, so IsFormValid is recomputed whenever any entry reports a validation update. The
 * email check calls the login service to see whether the address is already registered. The phone
 * check goes through the phone number validation service. Continuing revalidates every entry,
 * builds a RegistrationRequestModel from the entry values, and navigates to the password step,
 * passing on the inherited redirect values and the request.
 */
namespace Dranono.Mobile.Core.Registration.ViewModels
{
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Base;
using Common.Controls.EntryValidations;
using Common.Utils;
using Common.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Dranono.Mobile.Services.Account.Services;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Request;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;
using Dranono.Mobile.Shared.Common.Helpers;
using System;

public class RegistrationViewModel :BaseRegistrationViewModel
{        
    private readonly IPhoneNumberValidationService _phoneNumberValidation;
    private readonly ILoginService _loginService;
    private readonly IGuidWrapper _guidWrapper;
    private string _fullNameErrorText = string.Empty;
    private string _emailErrorText;
    private string _numberErrorText;
    private bool _emailAlreadyInUse;
    private bool _allowEmailMarketing;
    private bool _isFormValid;

    public IMvxAsyncCommand ContinueCommand
    {
        get { return new MvxAsyncCommand(ContinueCreatePassword); }
    }

    public IMvxCommand ShowTermsOfUseCommand
    {
        get { return new MvxAsyncCommand(ShowTermsOfUse); }
    }

    public IMvxCommand ShowPrivacyPolicyCommand
    {
        get { return new MvxAsyncCommand(ShowPrivacyPolicy); }
    }
        
    public IMvxCommand ShouldAllowEmailMarketingCommand
    {
        get { return new MvxCommand(ShouldAllowEmailMarketing); }
    }

    public RegistrationViewModel(
        IPhoneNumberValidationService phoneNumberValidation,
        ILoginService loginService,
        IGuidWrapper guidWrapper
    )
    {
        _loginService = loginService;
        _phoneNumberValidation = phoneNumberValidation;
        _guidWrapper = guidWrapper;

        PageTitle = "Your details";
        // The entries must exist before anything reads them, because SetFormValid and CanContinue
        // dereference all four without null checks.
        InstantiateEntryValidations();
    }

    private void InstantiateEntryValidations()
    {
        var titles = Dranono.Mobile.Services.Common.Models.Lookup.TitleLookups.GetTitleList();
        // A placeholder with value -1 and empty text goes first, so the picker starts with no real
        // title chosen. SetFormValid treats -1 as an unselected title.
        titles.Insert(0, new IntegerValuePair(-1, string.Empty));
        
        TitleEntry = new PickerEntryValidation(true, "", "", "", true)
        {
            ItemsSource = titles,
            ValidationUpdate = SetFormValid
        };
        FullNameEntry = new StringEntryValidation(true, "", "", "", "", true)
        {
            ValidationMethod = ValidateFullName,
            ValidationUpdate = SetFormValid
        };
        EmailEntry = new StringEntryValidation(true, "", "", "", "", true)
        {
            ValidationMethodAsync = ValidateEmail,
            ValidationUpdate = SetFormValid
        };
        ContactNumberEntry = new PhoneNumberEntryValidation(true, "", "", "", "", true, ContactNumberType.Mobile)
        {
            ValidationMethodAsync = ValidatePhoneNumber,
            ValidationUpdate = SetFormValid,
            PhoneNumberValidationService = _phoneNumberValidation
        };
    }

    /// <summary>
    /// An empty or null number fails immediately without calling the service. Otherwise the service
    /// result decides the return value and either clears or sets NumberErrorText.
    /// </summary>
    public async Task<bool> ValidatePhoneNumber(string number)
    {
        if (string.IsNullOrEmpty(number))
        {
            NumberErrorText = "Please enter a valid number";
            return false;
        }

        var result = await _phoneNumberValidation.ValidatePhoneNumber(number);
        if (result)
        {
            NumberErrorText = string.Empty;
        }
        else
        {
            NumberErrorText = "Please enter a valid number";
        }
        return result;
    }

    /// <summary>
    /// The flag and error text are reset first so an earlier "already registered" result does not
    /// linger after the address changes. The cheap format check runs before the network call.
    /// </summary>
    public async Task<bool> ValidateEmail(string email)
    {
        EmailAlreadyInUse = false;
        EmailErrorText = string.Empty;

        if (!FormValidationHelper.ValidateEmailAddress(email))
        {
            EmailErrorText = "Please enter a valid email address";
            return false;
        }

        // check email is taken
        var response = await _loginService.IsEmailTaken(AccountServiceOptionsHelper.UserTaskJson, email);

        // A null or failed response counts as invalid. The exception is tracked (null when there
        // is no response), and no error text is set.
        if (response == null || !response.IsSuccessStatusCode)
        {
            _eventTrackerService.TrackException(response?.FailedException(), EventAreaTypes.General,
                "RegistrationViewModel.ValidateEmail", "Response",AppGlobals.ToDictionary(true));
            return false;
        }

        // Content being true means the address is taken. The method then returns false and sets
        // both the message and EmailAlreadyInUse.
        if (response.Content)
        {
            EmailErrorText = "This email address is already registered";
            EmailAlreadyInUse = true;
        }

        return !response.Content;
    }

    public PickerEntryValidation TitleEntry { get; set; }

    public StringEntryValidation FullNameEntry { get; set; }

    public PhoneNumberEntryValidation ContactNumberEntry { get; set; }

    public StringEntryValidation EmailEntry { get; set; }

    public string FullNameErrorText
    {
        get { return _fullNameErrorText; }
        set
        {
            RaiseAndUpdate(ref _fullNameErrorText, value);
        }
    }
        
    public string EmailErrorText
    {
        get { return _emailErrorText; }
        set
        {
            RaiseAndUpdate(ref _emailErrorText, value);
        }
    }

    public string NumberErrorText
    {
        get { return _numberErrorText; }
        set
        {
            RaiseAndUpdate(ref _numberErrorText, value);
        }
    }
        
    public bool EmailAlreadyInUse
    {
        get { return _emailAlreadyInUse; }
        set
        {
            RaiseAndUpdate(ref _emailAlreadyInUse, value);
        }
    }

    public bool AllowEmailMarketing
    {
        get { return _allowEmailMarketing; }
        set
        {
            RaiseAndUpdate(ref _allowEmailMarketing, value);
        }
    }

    public bool IsFormValid
    {
        get { return _isFormValid; }
        set { RaiseAndUpdate(ref _isFormValid, value); }
    }

    /// <summary>
    /// Valid only when splitting on spaces, with empty pieces dropped, gives at least two words.
    /// For example, "Ann  Lee" gives ["Ann", "Lee"] and passes, while "Ann" or "   " fails.
    /// </summary>
    public bool ValidateFullName(string name)
    {
        if (!string.IsNullOrEmpty(name) && name.Split(" ".ToArray(), System.StringSplitOptions.RemoveEmptyEntries).Count() > 1 )
        {
            FullNameErrorText = string.Empty;
            return true;
        }

        FullNameErrorText = "Full name is required";
        return false;
    }
        
    /// <summary>
    /// Each invocation flips the current value, so the bound checkbox state and this property must
    /// start in step.
    /// </summary>
    public void ShouldAllowEmailMarketing()
    {
        AllowEmailMarketing = !AllowEmailMarketing;
    }
        
    /// <summary>
    /// ConfigureAwait(true) resumes on the captured synchronization context, so the property reads
    /// and the navigation below run there. Nothing is sent or tracked unless every entry passes
    /// revalidation.
    /// </summary>
    private async Task ContinueCreatePassword()
    {
        if (!await CanContinue().ConfigureAwait(true))
        {
            return;
        }
        if (!AllowEmailMarketing)
        {
            _eventTrackerService.TrackEvent("Reg_PersonalDetails_DontWantMarketingEmails", null);
        }
        // This must run before the navigation dictionary is built, because that dictionary reads
        // RegistrationRequest.
        CreateRequestModel();
        var navinfo = new Dictionary<string, object>
        {
            { nameof(RedirectDestination), RedirectDestination },
            { nameof(RedirectData), RedirectData },
            { nameof(RegistrationRequest), RegistrationRequest }
        };
        await _navigationService.Navigate<RegistrationCreatePasswordViewModel>(navinfo);
        // Tracked only after the navigation call has completed.
        _eventTrackerService.TrackEvent("Reg_PersonalDetails_CreatePassword", null);
    }

    /// <summary>
    /// Relies on the full name having passed ValidateFullName; with an empty split, First() would
    /// throw. For example, "Mary Ann Smith" gives Forename "Mary" and Lastname "Ann Smith". A fresh
    /// id from the wrapper is used as PublicUserId each time this runs.
    /// </summary>
    private void CreateRequestModel()
    {
        var guid = _guidWrapper.NewGuid();
        var name = FullNameEntry.EntryValue.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
        var firstName = name.First();
        var lastName = string.Join(" ", name.Skip(1));

        RegistrationRequest = new RegistrationRequestModel
        {
            Source = "App",
            AllowEmailMarketing = AllowEmailMarketing,
            User = new RegistrationRequestModel.UserModel
            {
                PublicUserId = guid,
                Title = TitleEntry.EntryValue?.DisplayValue,
                Forename = firstName,
                Lastname = lastName,
                Email = EmailEntry.EntryValue,
                Type = "Buyer"
            },
            Address = new RegistrationRequestModel.AddressModel(),
            Contact = new RegistrationRequestModel.ContactModel()
            {
                PrimaryEmail = EmailEntry.EntryValue,
                PrimaryContactNumber = _phoneNumberValidation.GetNumberType(ContactNumberEntry.EntryValue),
                Telephone = ContactNumberEntry.EntryValue,
                SmsNotificationsEnabled = true
            }
        };
    }

    private async Task ShowTermsOfUse()
    {
        var navinfo = new Dictionary<string, object>
        {
            { "PageTitle", "Terms of use" },
            { "Url", _urlProvider.WebsiteTerms }
        };
        // The page title and URL are passed by key to the web view, which reads "PageTitle" and
        // "Url"; the event is tracked after navigation returns.
        await _navigationService.Navigate<NativeWebViewModel>(navinfo);
        _eventTrackerService.TrackEvent("Reg_PersonalDetails_ClickedTermsOfUse", null);
    }

    private async Task ShowPrivacyPolicy()
    {
        var navinfo = new Dictionary<string, object>
        {
            { "PageTitle", "Privacy policy" },
            { "Url", _urlProvider.WebsitePrivacyPolicy }
        };
        // Same flow as the terms page, with the privacy policy URL.
        await _navigationService.Navigate<NativeWebViewModel>(navinfo);
        _eventTrackerService.TrackEvent("Reg_PersonalDetails_ClickedPrivacyPolicy", null);
    }

    /// <summary>
    /// All four revalidations run concurrently, so the email-taken request and the phone validation
    /// overlap. Validity is read only after all of them finish.
    /// </summary>
    private async Task<bool> CanContinue()
    {
        await Task.WhenAll(
            TitleEntry.RevalidateAsync(),
            FullNameEntry.RevalidateAsync(),
            ContactNumberEntry.RevalidateAsync(),
            EmailEntry.RevalidateAsync());

        return TitleEntry.IsEntryValid &&
               FullNameEntry.IsEntryValid &&
               ContactNumberEntry.IsEntryValid &&
               EmailEntry.IsEntryValid;
    }
        
    /// <summary>
    /// Stricter than CanContinue, because it also requires non-empty values and a real title (not
    /// the -1 placeholder) alongside each IsEntryValid. It runs from each entry's ValidationUpdate
    /// and so may fire while other entries are still unvalidated.
    /// </summary>
    private void SetFormValid()
    {
        IsFormValid = TitleEntry.EntryValue != null &&
                      TitleEntry.EntryValue.Value != -1 && TitleEntry.IsEntryValid &&  
                      !string.IsNullOrEmpty(FullNameEntry.EntryValue) && FullNameEntry.IsEntryValid &&  
                      !string.IsNullOrEmpty(EmailEntry.EntryValue) && EmailEntry.IsEntryValid &&    
                      !string.IsNullOrEmpty(ContactNumberEntry.EntryValue) && ContactNumberEntry.IsEntryValid;
    }
}
}
