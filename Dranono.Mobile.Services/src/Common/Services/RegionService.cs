/*
 * Holds the region the app searches in, starting as UnitedKingdom, and replaces it with a saved
 * choice when Init is awaited. The saved choice is read from the Forms property store under a
 * fixed key and must be a defined LocatePreference number. EnumHelper supplies display names for
 * regions.
 */
using MvvmCross.Logging;
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Services.Common.Services
{
    public static class EnumHelper
    {
        /// <summary>
        /// The two named regions get readable text. Any other value falls through to the nullable's
        /// ToString, which gives the member name, and null gives an empty string.
        /// </summary>
        public static string ToFriendly(this LocatePreference? value)
        {
            if (value.HasValue)
            {
                switch (value)
                {
                    case LocatePreference.UnitedKingdom:
                        return "United Kingdom";
                    case LocatePreference.Australia:
                        return "Australia";
                    default:
                        break;
                }
            }

            return value.ToString();
        }
    }

    public class RegionService : BaseService, IRegionService
    {
        private const string SelectedLocatePreference = "SelectedLocatePreferenceKey";
        private readonly IFormsPropertyStoreService _PropertyStoreService;
        
        public RegionService(IMvxLog mvxLog, IFormsPropertyStoreService propertyStoreService) : base(mvxLog)
        {
            _PropertyStoreService = propertyStoreService;
            // Set here so that SelectedLocate holds a valid region even if Init is never called or
            // has not finished.
            SelectedLocate = LocatePreference.UnitedKingdom;
        }

        public async Task Init()
        {
            try
            {
                _Logger.Debug($"RegionService Entered Init");
                
                var propertiesStored = await _PropertyStoreService.GetProperties();
                
                if (propertiesStored == null)
                {
                    _Logger.Info($"XF Property Store contains no items");
                }
                else
                {
                    _Logger.Info($"XF Property Store contains {propertiesStored.Count} items");
                }

                // The stored value must unbox as an int. A null store, a missing key, a different
                // stored type or an undefined number all throw into the catch, which restores
                // UnitedKingdom.
                var locatePreference = (int)propertiesStored[SelectedLocatePreference];
                if (Enum.IsDefined(typeof(LocatePreference), locatePreference))
                {
                    SelectedLocate = (LocatePreference)locatePreference;
                    _Logger.Info("Selected Locate set: " + SelectedLocate.ToString());
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                SelectedLocate = LocatePreference.UnitedKingdom;
            }
        }

        public LocatePreference SelectedLocate { get; private set; }
    }
}
