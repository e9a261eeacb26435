using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Effects
{
    /// <summary>
    /// Resolved by the platform effect registered as "Dranono.ClearEntryEffect"; group and name
    /// must match.
    /// </summary>
    public class ClearEntryEffect : RoutingEffect
    {
        public ClearEntryEffect() : base("Dranono.ClearEntryEffect")
        {
        }
    }
}
