/*
 * Tints an editor's native background with the border color from the attached EditorBorderEffect,
 * and removes the tint again when the effect is detached.
 */
using Android.Graphics;
using Android.Widget;
using Dranono.Mobile.Shared.Common.Effects;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.Effects
{
    public class EditorBorderPlatformEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            var effect = (EditorBorderEffect)Element.Effects.FirstOrDefault(x => x is EditorBorderEffect);
            if (effect != null)
            {
                // SrcIn keeps the background's shape and alpha but paints it in the border color.
                Control.Background.SetColorFilter(effect.BorderColor.ToAndroid(), PorterDuff.Mode.SrcIn);
            }
        }
        protected override void OnDetached()
        {
            Control.Background.ClearColorFilter();
        }
    }
}
