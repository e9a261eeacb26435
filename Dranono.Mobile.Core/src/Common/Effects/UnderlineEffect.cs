using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Effects
{
    /// <summary>
    /// Resolved by the platform effect registered as "Dranono.UnderlineEffect"; group and name
    /// must match.
    /// </summary>
    public class UnderlineEffect : RoutingEffect
    {
        public UnderlineEffect() : base("Dranono.UnderlineEffect")
        {
        }
    }
}
