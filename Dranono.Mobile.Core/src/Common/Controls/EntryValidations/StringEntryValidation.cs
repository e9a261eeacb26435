/*
 * Validates a text entry. An empty required value fails with the empty icon once HasHadValue is
 * set. A non-empty value sets HasHadValue and runs the base custom check, and any other empty
 * value is valid with no icon and the error hidden. The tint is set from IsEntryValid after every
 * branch. HasHadValue can be read from outside but is changed only in this class.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Controls.EntryValidations
{
    public class StringEntryValidation : BaseEntryValidation<string>
    {
        private bool hasHadValue;

        public StringEntryValidation(bool isRequired = false,
                                     string entryValue = "",
                                     string passedImage = "",
                                     string failedImage = "",
                                     string emptyImage = "",
                                     bool errorAfterValue = false) : base(isRequired,
                                                                          entryValue,
                                                                          passedImage,
                                                                          failedImage,
                                                                          emptyImage)
        {
            HasHadValue = !errorAfterValue;
        }

        protected override async Task ValidateEntry(string entryValue)
        {
            // For example, a required field with errorAfterValue true and an initial "" passes;
            // typing "x" sets HasHadValue; clearing back to "" then shows the empty icon, fails
            // and gets the failed tint.
            if (string.IsNullOrEmpty(entryValue) && IsRequired && HasHadValue)
            {
                ValidationIcon = EmptyAndRequiredImage;
                IsEntryValid = false;
            }
            else if (!string.IsNullOrEmpty(entryValue))
            {
                HasHadValue = true;
                await base.ValidateEntry(entryValue);
            }
            else
            {
                ValidationIcon = "";
                IsEntryValid = true;
                IsErrorVisible = false;
            }

            ValidationIconTintHex = IsEntryValid ? PassedValidationImageTint : FailedValidationImageTint;
        }

        public override void Revalidate()
        {
            HasHadValue = true;
            base.Revalidate();
        }

        public override async Task RevalidateAsync()
        {
            HasHadValue = true;
            await base.RevalidateAsync();
        }

        public void Reset()
        {
            // Leaves EntryValue unchanged.
            HasHadValue = false;
            IsEntryValid = true;
            ValidationIcon = "";
        }

        public bool HasHadValue
        {
            get => hasHadValue;
            private set => hasHadValue = value;
        }
    }
}
