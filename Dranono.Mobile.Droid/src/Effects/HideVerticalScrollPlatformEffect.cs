/*
 * Hides the vertical scrollbar of a native Android ListView while the effect is attached and shows
 * it again on detach; other native controls are left untouched.
 */
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.Effects
{
    public class HideVerticalScrollPlatformEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (Control is ListView control)
            {
                control.VerticalScrollBarEnabled = false;
            }
        }

        protected override void OnDetached()
        {
            if (Control is ListView control)
            {
                control.VerticalScrollBarEnabled = true;
            }
        }
    }
}
