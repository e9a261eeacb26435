/*
 * Validates a picker selection held as a StringKeyValuePair, where a null pair or a blank Value
 * means no selection. A non-blank Value goes to the base custom check. A blank selection on a
 * required field is always invalid, but the empty icon appears only once _hasHadValue is set.
 * ValidateEntry never sets that flag itself; Revalidate and RevalidateAsync set it, and Reset
 * clears it.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Core.Common.Controls.EntryValidations
{
    public class PickerStringKeyValuePairValidation : BaseEntryValidation<StringKeyValuePair>
    {
        private bool _hasHadValue;

        public IList<StringKeyValuePair> ItemsSource { get; set; }

        public PickerStringKeyValuePairValidation(bool isRequired,
                                                  StringKeyValuePair entryValue = null,
                                                  string passedImage = "",
                                                  string failedImage = "",
                                                  string emptyImage = "",
                                                  bool errorAfterValue =
                                                      false) : base(isRequired,
                                                                    entryValue,
                                                                    passedImage,
                                                                    failedImage,
                                                                    emptyImage)
        {
            _hasHadValue = !errorAfterValue;
        }

        protected override async Task ValidateEntry(StringKeyValuePair entryValue)
        {
            if (entryValue != null && string.IsNullOrWhiteSpace(entryValue.Value) && IsRequired && _hasHadValue)
            {
                ValidationIcon = EmptyAndRequiredImage;
                IsEntryValid = false;
            }
            else if (!string.IsNullOrWhiteSpace(entryValue?.Value))
            {
                // A chosen value does not set _hasHadValue here.
                await base.ValidateEntry(entryValue);
            }
            else if (string.IsNullOrWhiteSpace(entryValue?.Value) && IsRequired)
            {
                // Before _hasHadValue is set, the icon is left as it was, yet setting IsEntryValid
                // to false still makes IsErrorVisible true through the base setter.
                if (_hasHadValue)
                {
                    ValidationIcon = EmptyAndRequiredImage;
                }

                IsEntryValid = false;
            }
            else
            {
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
            // Clears the flag before restoring validity and clearing the icon; the selected value
            // itself is left unchanged.
            _hasHadValue = false;
            IsEntryValid = true;
            ValidationIcon = "";
        }

    }
}
