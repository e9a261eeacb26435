/*
 * Holds one picked property between screens. SetPickerResult stores it, and HasResult checks for
 * it without consuming it. GetPickerResult hands it over once and clears it, so a second read
 * returns null.
 */
using Dranono.Mobile.Core.Interfaces;
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Core.Helpers
{
    public class AddressSelectorHelper : IAddressSelectorHelper
    {
        private PropertyListDetails _lastResult;

        public void SetPickerResult(PropertyListDetails result)
        {
            this._lastResult = result;
        }

        public bool HasResult()
        {
            return (_lastResult != null);
        }

        public PropertyListDetails GetPickerResult()
        {
            var result = this._lastResult;
            this._lastResult = null;
            return result;
        }
    }
}
