/*
 * Stores search criteria under a string key: Save and GetData return the criteria, and Delete
 * returns a bool.
 */
using Dranono.Mobile.Services.PropertySearch.Models.Domain;

namespace Dranono.Mobile.Services.PropertySearch.Models.Interfaces
{
    public interface ISearchPropertyCriteria
    {
        bool Delete(string key);

        SearchPropertyCriteria Save(string key);

        SearchPropertyCriteria GetData(string key);
    }
}
