/*
 * Holds one field's value of type T together with its validation state: validity, error
 * visibility, an icon name and an icon tint hex. Setting EntryValue or IsRequired, or calling
 * Revalidate, hands ValidateEntry to the task runner and then queues ValidationUpdate on the main
 * thread. RevalidateAsync does the same work but can be awaited. ValidateEntry runs the
 * caller-supplied check and discards its result if EntryValue changed while it ran. Derived
 * classes override ValidateEntry to handle empty and required values, and call the base for the
 * custom check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Extensions;
using Xamarin.Essentials;

namespace Dranono.Mobile.Core.Common.Controls.EntryValidations
{
    public abstract class BaseEntryValidation<T> : ViewModel
    {
        private bool _isRequired;
        protected readonly string EmptyAndRequiredImageTint = "#000000";
        private string _validationIcon;
        protected readonly string PassedValidationImageTint = "#2BA072";
        private string _validationIconTintHex;
        protected readonly string FailedValidationImageTint = "#DD3260";
        private bool _isEntryValid;
        private bool _isErrorVisible;
        private T _previousValue;
        private T _entryValue;
        protected string EmptyAndRequiredImage = "Exclamation";
        protected string FailedValidationImage = "Cross";
        protected string PassedValidationImage = "Tick";
        /// <summary>
        /// Resolved from the MvvmCross container as each instance is built, so ITaskRunner must be
        /// registered before any validation object is created.
        /// </summary>
        private readonly ITaskRunner _taskRunner = Mvx.IoCProvider.Resolve<ITaskRunner>();

        protected BaseEntryValidation(bool isRequired,
                                      T entryValue,
                                      string passedImage,
                                      string failedImage,
                                      string emptyImage)
        {
            // Both setters below start a validation run, so construction queues two runs; they are
            // handed to the task runner before a derived constructor body has set its own fields.
            IsRequired = isRequired;
            EntryValue = entryValue;
            // An empty or null image name keeps the default icon name.
            PassedValidationImage = !string.IsNullOrEmpty(passedImage)
                                        ? passedImage
                                        : PassedValidationImage;
            FailedValidationImage = !string.IsNullOrEmpty(failedImage)
                                        ? failedImage
                                        : FailedValidationImage;
            EmptyAndRequiredImage = !string.IsNullOrEmpty(emptyImage)
                                        ? emptyImage
                                        : EmptyAndRequiredImage;
            // Assigned to the field directly rather than through the property, so the tint starts
            // out as the failed tint.
            _validationIconTintHex = FailedValidationImageTint;
        }

        /// <summary>
        /// ValidationMethod takes priority; ValidationMethodAsync is used only when the synchronous
        /// one is null, and with neither set the value counts as valid. For example, with
        /// ValidationMethod = s =&gt; s.Length &gt; 3, the value "abcd" yields true, so the tint
        /// becomes PassedValidationImageTint and the icon becomes PassedValidationImage.
        /// </summary>
        protected virtual async Task ValidateEntry(T entryValue)
        {
            var isValid = true;
            if (ValidationMethod != null)
            {
                isValid = ValidationMethod.Invoke(entryValue);
            }
            else if (ValidationMethodAsync != null)
            {
                isValid = await ValidationMethodAsync.Invoke(entryValue);
            }

            // A result for a value that is no longer the current one is dropped.
            if (!IsCurrent(entryValue))
            {
                return;
            }

            IsEntryValid = isValid;

            ValidationIconTintHex = IsEntryValid ? PassedValidationImageTint : FailedValidationImageTint;
            ValidationIcon = IsEntryValid ? PassedValidationImage : FailedValidationImage;
        }

        public virtual void Revalidate()
        {
            _taskRunner.Run(async () =>
            {
                await ValidateEntry(EntryValue);
                // Revalidate does not wait for the run to finish. A fault is passed to HandleFault
                // with the member name, and ValidationUpdate is queued only after ValidateEntry
                // completes.
                _taskRunner.BeginInvokeOnMainThread(() => { ValidationUpdate?.Invoke(); });
            })
                       .HandleFault(nameof(Revalidate));
        }
        public virtual async Task RevalidateAsync()
        {
            await ValidateEntry(EntryValue);
            if (ValidationUpdate != null)
            {
                _taskRunner.BeginInvokeOnMainThread(() => { ValidationUpdate(); });
            }
        }

        /// <summary>
        /// Whether the value is still the one in the field: the same object, or an equal value.
        /// </summary>
        protected bool IsCurrent(T value) => ReferenceEquals(value, EntryValue) || EqualityComparer<T>.Default.Equals(value, EntryValue);

        public Func<T, bool> ValidationMethod { get; set; }
        public Func<T, Task<bool>> ValidationMethodAsync { get; set; }
        public Action ValidationUpdate { get; set; }
        public Action EntryUpdatedCallback { get; set; }

        public bool IsRequired
        {
            get => _isRequired;
            set
            {
                _isRequired = value;
                _taskRunner.Run(async () =>
                {
                    await ValidateEntry(EntryValue);
                    _taskRunner.BeginInvokeOnMainThread(() => { ValidationUpdate?.Invoke(); });
                })
                           .HandleFault(nameof(IsRequired));
            }
        }

        public string ValidationIcon
        {
            get => _validationIcon;
            set => RaiseAndUpdate(ref _validationIcon, value);
        }

        public string ValidationIconTintHex
        {
            get => _validationIconTintHex;
            set => RaiseAndUpdate(ref _validationIconTintHex, value);
        }

        public bool IsEntryValid
        {
            get => _isEntryValid;
            set
            {
                RaiseAndUpdate(ref _isEntryValid, value);
                // Keeps IsErrorVisible the inverse of the last value assigned here.
                IsErrorVisible = !value;
            }
        }

        public bool IsErrorVisible
        {
            get => _isErrorVisible;
            set => RaiseAndUpdate(ref _isErrorVisible, value);
        }

        public T EntryValue
        {
            get => _entryValue;
            set
            {
                // The value is stored before the run is queued, so the IsCurrent check inside the
                // task compares against the newest value; if another value arrives first, this run
                // does nothing.
                RaiseAndUpdate(ref _entryValue, value);
                _taskRunner.Run(async () =>
                {
                    // A value that is no longer the current one is not validated.
                    if (!IsCurrent(value))
                    {
                        return;
                    }

                    await ValidateEntry(value);
                    MainThread.BeginInvokeOnMainThread(() => { ValidationUpdate?.Invoke(); });
                })
                           .HandleFault(nameof(EntryValue));

                // The callback fires only when the value differs from the last one recorded here.
                // For example, setting "a" twice validates twice but calls EntryUpdatedCallback
                // once. The constructor's assignment records the initial value while the callback
                // is still null.
                if (!EqualityComparer<T>.Default.Equals(_previousValue, value))
                {
                    _previousValue = value;
                    EntryUpdatedCallback?.Invoke();
                }
            }
        }
    }
}
