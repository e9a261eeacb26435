/*
 * Validates an optional date against an inclusive range set by MinimumDate and MaximumDate, which
 * default to 100 years on either side of the construction time. A missing value fails only when
 * the field is required and _hasHadValue is set; an in-range date goes on to the base custom
 * check. ValidateEntry never sets _hasHadValue itself, so with errorAfterValue true an empty
 * required field shows no error until Revalidate or RevalidateAsync is called.
 */
using System;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Controls.EntryValidations
{
    public class DateTimeEntryValidation : BaseEntryValidation<DateTime?>
    {
        private bool _hasHadValue;
        public DateTime MinimumDate { get; set; } = DateTime.Now.AddYears(-100);
        public DateTime MaximumDate { get; set; } = DateTime.Now.AddYears(100);

        public DateTimeEntryValidation(bool isRequired = false,
                                       DateTime? entryValue = default,
                                       string passedImage = "",
                                       string failedImage = "",
                                       string emptyImage = "",
                                       bool errorAfterValue = false) : base(isRequired,
                                                                            entryValue,
                                                                            passedImage,
                                                                            failedImage,
                                                                            emptyImage)
        {
            _hasHadValue = !errorAfterValue;
        }

        protected override async Task ValidateEntry(DateTime? entryValue)
        {
            if (!entryValue.HasValue && IsRequired && _hasHadValue)
            {
                ValidationIcon = EmptyAndRequiredImage;
                IsEntryValid = false;
            }
            else if (entryValue.HasValue)
            {
                // A date equal to either bound passes. An out-of-range date fails without calling
                // the base check, so ValidationMethod never sees it.
                if (MinimumDate > entryValue.GetValueOrDefault())
                {
                    ValidationIcon = FailedValidationImage;
                    IsEntryValid = false;
                }
                else if (MaximumDate < entryValue.GetValueOrDefault())
                {
                    ValidationIcon = FailedValidationImage;
                    IsEntryValid = false;
                }
                else
                {
                    await base.ValidateEntry(entryValue);
                }
            }
            else
            {
                // The value is empty and either not required or not yet flagged, so it is treated
                // as valid with no icon.
                ValidationIcon = "";
                IsEntryValid = true;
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
            // Cleared before EntryValue is reset, so the validation run that the assignment queues
            // lands in the valid, no-icon branch instead of showing the empty error.
            _hasHadValue = false;
            IsEntryValid = true;
            EntryValue = default;
            ValidationIcon = "";
        }
    }
}
