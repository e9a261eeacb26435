/*
 * Keeps the user's property search choices and persists them as JSON in the cache storage service
 * under a caller-chosen key. Save writes the whole object, GetData reads it back as a new instance
 * or falls back to the current one, and Delete clears the key and reports whether it is gone.
 */
using MvvmCross;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Interfaces;

namespace Dranono.Mobile.Services.PropertySearch.Models.Domain
{
    public class SearchPropertyCriteria: ISearchPropertyCriteria
    {
        /// <summary>
        /// Resolved in the constructor, so every instance, including ones created during JSON
        /// deserialization, needs ICacheStorageService registered.
        /// </summary>
        private readonly ICacheStorageService _cacheStorageServices;

        public bool SaveSearch { get; set; }

        public LocationSuggestionsResult.LocationSuggestion SelectedSuggestion { get; set; }
        public PropertySearchType SalesChannel { get; set; }

        public int SelectedSearchRadius { get; set; }

        public int SelectedPropertyType { get; set; }

        public int SelectedMinPriceStep { get; set; }

        public int SelectedMaxPriceStep { get; set; }

        public int LowerSelectedBedrooms { get; set; }

        public int HigherSelectedBedrooms { get; set; }

        public bool IncludeSoldOrLet { get; set; }

        public SearchPropertyCriteria()
        {
            _cacheStorageServices = Mvx.IoCProvider.Resolve<ICacheStorageService>();
        }

        public SearchPropertyCriteria Save(string key)
        {
            SaveSearch = true;
            _cacheStorageServices.Add(key, JsonConvert.SerializeObject(this));

            return this;
        }
        public SearchPropertyCriteria GetData(string key)
        {
            var value = _cacheStorageServices.Get<string>(key);

            if (!string.IsNullOrEmpty(value))
            {
                // Returns a new instance built from the stored JSON, not this one, so callers must
                // use the return value.
                return JsonConvert.DeserializeObject<SearchPropertyCriteria>(value);
            }
            return this;
        }

        public bool Delete(string key)
        {
            _cacheStorageServices.Clear(key);
            // True when reading the key afterwards gives null or empty, confirming the clear took
            // effect.
            return string.IsNullOrEmpty(_cacheStorageServices.Get<string>(key));
        }
    }
}
