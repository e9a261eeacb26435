/*
 * Autocomplete response holding only the list of predictions.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Google.Models.Response
{
    public class PlacesAutocompleteResponseModel
    {
        public IEnumerable<AutocompleteItem> Predictions;
    }
}
