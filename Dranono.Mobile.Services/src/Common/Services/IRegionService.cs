/*
 * Three regions, and a service with an async Init and a read-only selected region.
 */
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Services
{
    public enum LocatePreference
    {
        UnitedKingdom,
        UnitedStates,
        Australia,
    }

    public interface IRegionService
    {
        Task Init();
        
        LocatePreference SelectedLocate { get; }
    }
}
