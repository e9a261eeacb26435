/*
 * Declares a holder for one PropertyListDetails picker result, with operations to set it, check
 * that it is present, and get it.
 */
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Core.Interfaces
{
    public interface IAddressSelectorHelper
    {
        void SetPickerResult(PropertyListDetails result);

        bool HasResult();

        PropertyListDetails GetPickerResult();
    }
}
