/*
 * Location lookup contract: returns place suggestions for typed text, and runs geocoding for a
 * search query with no returned value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.PropertySearch.Models.Query;

namespace Dranono.Mobile.Services
{
    public interface ILocationServiceWrapper
    {
        Task<List<LocationSuggestionsResult.LocationSuggestion>> Search(string prompt);

        Task GeocodeQueryModel(PropertySearchQueryModel queryModel);
    }
}
