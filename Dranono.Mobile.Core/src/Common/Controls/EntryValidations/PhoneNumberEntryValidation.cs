/*
 * Validates a phone number string. An empty required entry fails with the empty icon once
 * _hasHadValue is set. A non-empty entry runs the base custom check and then, when
 * PhoneNumberValidationService implements ICanValidateNumberType, a check against
 * PhoneNumberEntryType. The icon and tint are set here after both checks, and an empty entry that
 * is not flagged counts as valid with the error hidden. Changing PhoneNumberEntryType revalidates
 * through the overridden Revalidate, which also sets _hasHadValue.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;

namespace Dranono.Mobile.Core.Common.Controls.EntryValidations
{
    public class PhoneNumberEntryValidation : BaseEntryValidation<string>
    {
        public IPhoneNumberValidationService PhoneNumberValidationService { get; set; }

        private bool _hasHadValue;
        private ContactNumberType _phoneNumberEntryType;

        public PhoneNumberEntryValidation(bool isRequired = false,
                                          string entryValue = "",
                                          string passedImage = "",
                                          string failedImage = "",
                                          string emptyImage = "",
                                          bool errorAfterValue = false,
                                          Services.Common.Enums.ContactNumberType phoneNumberEntryType =
                                              Services.Common.Enums.ContactNumberType.Landline) : base(isRequired,
                                                                                                       entryValue,
                                                                                                       passedImage,
                                                                                                       failedImage,
                                                                                                       emptyImage)
        {
            _phoneNumberEntryType = phoneNumberEntryType;
            _hasHadValue = !errorAfterValue;
        }

        protected override async Task ValidateEntry(string entryValue)
        {
            if (string.IsNullOrEmpty(entryValue) && IsRequired && _hasHadValue)
            {
                ValidationIcon = EmptyAndRequiredImage;
                IsEntryValid = false;
            }
            else if (!string.IsNullOrEmpty(entryValue))
            {
                // Once any non-empty value has been seen, clearing the field later shows the empty
                // error when the field is required.
                _hasHadValue = true;
                await base.ValidateEntry(entryValue);
                // A result for a value that is no longer the current one is dropped.
                if (!IsCurrent(entryValue))
                {
                    return;
                }

                if (PhoneNumberValidationService != null)
                {
                    // A service that does not implement ICanValidateNumberType adds no check, and
                    // the base result stands.
                    if (PhoneNumberValidationService is ICanValidateNumberType validationService)
                    {
                        var results = validationService.ValidatePhoneNumberType(entryValue, PhoneNumberEntryType);
                        // Combined with &=, so the type check can turn a pass into a failure but
                        // never the reverse: a base result of true and a type result of false
                        // gives false.
                        IsEntryValid &= results;
                    }
                }

                // The icon and tint are set again here because the base call ran before the type
                // check could change IsEntryValid.
                if (IsEntryValid)
                {
                    ValidationIconTintHex = PassedValidationImageTint;
                    ValidationIcon = PassedValidationImage;
                }
                else
                {
                    ValidationIconTintHex = FailedValidationImageTint;
                    ValidationIcon = FailedValidationImage;
                }
            }
            else
            {
                ValidationIcon = "";
                IsEntryValid = true;
                IsErrorVisible = false;
            }
        }

        public override void Revalidate()
        {
            _hasHadValue = true;
            base.Revalidate();
        }

        public override async Task RevalidateAsync()
        {
            _hasHadValue = true;
            await base.RevalidateAsync();
        }

        public void Reset()
        {
            // Clears only the flag and the validity; the value, icon and tint keep what they had.
            _hasHadValue = false;
            IsEntryValid = true;
        }

        public ContactNumberType PhoneNumberEntryType
        {
            get => _phoneNumberEntryType;
            set
            {
                RaiseAndUpdate(ref _phoneNumberEntryType, value);
                // Calls the overridden Revalidate, so a type change also sets _hasHadValue and can
                // expose an empty-required error.
                Revalidate();
            }
        }
    }
}
