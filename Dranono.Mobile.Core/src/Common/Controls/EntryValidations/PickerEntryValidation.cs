/*
 * Validates a picker selection held as an IntegerValuePair, treating null or a Value of zero or
 * below as no selection. No selection fails with the empty icon only when the field is required
 * and _hasHadValue is set. A positive Value sets _hasHadValue and runs the base custom check, and
 * anything else is valid with no icon. The tint is set from IsEntryValid at the end of every
 * branch.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Core.Common.Controls.EntryValidations
{
    public class PickerEntryValidation : BaseEntryValidation<IntegerValuePair>
    {
        /// <summary>
        /// The constructor body overwrites this initializer, setting the flag from errorAfterValue.
        /// </summary>
        private bool _hasHadValue = true;

        public IList<IntegerValuePair> ItemsSource { get; set; }

        /// <summary>
        /// Starts with no selection, since the base receives null as the initial value.
        /// </summary>
        public PickerEntryValidation(bool isRequired = false,
                                     string passedImage = "",
                                     string failedImage = "",
                                     string emptyImage = "",
                                     bool errorAfterValue = false) : base(isRequired,
                                                                          null,
                                                                          passedImage,
                                                                          failedImage,
                                                                          emptyImage)
        {
            _hasHadValue = !errorAfterValue;
        }

        protected override async Task ValidateEntry(IntegerValuePair entryValue)
        {
            // For example, a Value of 0 on a required field after a prior value gives the empty
            // icon, an invalid state and the failed tint; a Value of 0 on a field that is not
            // required falls through to the last branch.
            if (entryValue != null && entryValue.Value <= 0 && IsRequired && _hasHadValue)
            {
                ValidationIcon = EmptyAndRequiredImage;
                IsEntryValid = false;
            }
            else if (entryValue != null && entryValue.Value > 0)
            {
                _hasHadValue = true;
                await base.ValidateEntry(entryValue);
            }
            else if (entryValue == null && IsRequired && _hasHadValue)
            {
                ValidationIcon = EmptyAndRequiredImage;
                IsEntryValid = false;
            }
            else
            {
                ValidationIcon = "";
                IsEntryValid = true;
            }

            ValidationIconTintHex = IsEntryValid ? PassedValidationImageTint : FailedValidationImageTint;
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
            _hasHadValue = false;
            IsEntryValid = true;
            ValidationIcon = "";
        }
    }
}
