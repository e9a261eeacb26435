/*
 * Sorts a property's price change into a small change or a large rise or fall, measured as a
 * percentage, and turns that result into the warning flag and text that views bind to. Derived
 * view models set PriceIncreaseText and PriceDecreaseText, then call SetPropertyPriceChangeStates.
 * That method gets the class from GetPropertyPriceChangeState and writes WarningPriceChangeText
 * and ShowPriceChangeWarning.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;

namespace Dranono.Mobile.Core.Property.ViewModels.Base
{
    public abstract class BasePropertyPriceChangeViewModel : NativeBaseViewModel
    {
        protected enum PropertyPriceChange
        {
            SmallChange,
            LargeIncrease,
            LargeDecrease
        }

        /// <summary>
        /// Threshold in percent, compared strictly, so a change of exactly 10% either way still
        /// counts as small.
        /// </summary>
        private const int MaxPriceChangeDifference = 10;

        /// <summary>
        /// Messages for a large rise or fall, set by derived classes; if they are left unset, the
        /// warning text becomes null.
        /// </summary>
        protected string PriceIncreaseText;
        protected string PriceDecreaseText;

        protected PropertyPriceChange GetPropertyPriceChangeState(decimal originalPrice, decimal newPrice)
        {
            // Percentage change relative to the original price: 200 to 230 gives 15 (a large
            // increase) and 200 to 170 gives -15 (a large decrease). An original price of zero
            // makes the decimal division throw DivideByZeroException.
            var priceChangeDifference = (newPrice - originalPrice)/originalPrice * 100;

            if (priceChangeDifference > 0 && priceChangeDifference > MaxPriceChangeDifference)
            {
                return PropertyPriceChange.LargeIncrease;
            }

            if(priceChangeDifference < 0 && priceChangeDifference < -MaxPriceChangeDifference)
            {
                return PropertyPriceChange.LargeDecrease;
            }

            return PropertyPriceChange.SmallChange;
        }

        protected void SetPropertyPriceChangeStates(decimal originalPrice, decimal newPrice)
        {
            switch (GetPropertyPriceChangeState(originalPrice, newPrice))
            {
                case PropertyPriceChange.LargeIncrease:
                    WarningPriceChangeText = PriceIncreaseText;
                    ShowPriceChangeWarning = true;
                    break;
                case PropertyPriceChange.LargeDecrease:
                    WarningPriceChangeText = PriceDecreaseText;
                    ShowPriceChangeWarning = true;
                    break;
                case PropertyPriceChange.SmallChange:
                    // A small change clears both the text and the flag, so any earlier warning is
                    // removed when the prices are checked again.
                    WarningPriceChangeText = string.Empty;
                    ShowPriceChangeWarning = false;
                    break;
            }
        }

        private IPropertyModel _selectedProperty;

        private bool _showPriceChangeWarning;

        private bool _showSelectToContinueWarning;

        private string _warningPriceChangeText;

        public IPropertyModel SelectedProperty
        {
            get => _selectedProperty;
            set => RaiseAndUpdate(ref _selectedProperty, value);
        }

        public bool ShowPriceChangeWarning
        {
            get => _showPriceChangeWarning;
            set => RaiseAndUpdate(ref _showPriceChangeWarning, value);
        }

        public bool ShowSelectToContinueWarning
        {
            get => _showSelectToContinueWarning;
            set => RaiseAndUpdate(ref _showSelectToContinueWarning, value);
        }

        public string WarningPriceChangeText
        {
            get => _warningPriceChangeText;
            set => RaiseAndUpdate(ref _warningPriceChangeText, value);
        }
    }
}
