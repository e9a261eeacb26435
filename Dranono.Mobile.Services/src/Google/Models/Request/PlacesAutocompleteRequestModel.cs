/*
 * Query parameters of a places autocomplete call, which Refit sends under the AliasAs names key,
 * input, types and components.
 */
using Refit;

namespace Dranono.Mobile.Services.Google.Models.Request
{
    public class PlacesAutocompleteRequestModel
    {
        [AliasAs("key")]
        public string ApiKey { get; set; }

        [AliasAs("input")]
        public string Input { get; set; }

        [AliasAs("types")]
        public string Type { get; set; }

        [AliasAs("components")]
        public string CountriesFilters { get; set; }
    }
}
