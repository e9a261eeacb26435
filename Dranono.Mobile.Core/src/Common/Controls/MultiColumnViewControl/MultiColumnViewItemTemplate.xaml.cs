/*
 * Builds the cell for one item of a multi-column picker. The constructor that takes an item makes
 * it the BindingContext, then copies display text, availability text and automation ids from a
 * DateViewModel or TimeViewModel onto the two labels. The parameterless constructor only loads the
 * XAML.
 */
using Dranono.Mobile.Core.Common.Controls.DateTimeControls.ViewModels;
using Dranono.Mobile.Shared.Controls;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Controls.MultiColumnViewControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiColumnViewItemTemplate
    {
        public MultiColumnViewItemTemplate()
        {
            InitializeComponent();
        }

        public MultiColumnViewItemTemplate(object item)
        {
            InitializeComponent();

            BindingContext = item;

            // A null item still becomes the binding context, but the labels keep what the XAML
            // sets.
            if (item == null) return;

            if (item is DateViewModel)
            {
                LabelDisplayText.Text = (item as DateViewModel).DisplayText ?? "";

                if (!string.IsNullOrEmpty((item as DateViewModel).PickerAutomationId))
                    LabelDisplayText.AutomationId = (item as DateViewModel).PickerAutomationId;
            }

            // This check is made separately from the date check, not as an else branch.
            if (item is TimeViewModel)
            {
                LabelDisplayText.Text = (item as TimeViewModel).DisplayText;
                LabelAvailabilityText.IsVisible = (item as TimeViewModel).ShowAvailabilityText;
                LabelAvailabilityText.Text = (item as TimeViewModel).AvailabilityText;

                // Automation ids are set only for a time slot that is not the default one and has
                // a non-empty picker id. Otherwise both labels keep their XAML ids.
                if (!string.IsNullOrEmpty((item as TimeViewModel).PickerAutomationId) &&  !(item as TimeViewModel).IsDefaultTimeSlot)
                {
                    LabelDisplayText.AutomationId = (item as TimeViewModel).PickerAutomationId;
                    LabelAvailabilityText.AutomationId = (item as TimeViewModel).PickerAvailAutomationId;
                }
            }
        }
    }
}
