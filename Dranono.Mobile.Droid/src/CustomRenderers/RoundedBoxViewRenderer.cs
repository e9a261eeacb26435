/*
 * Shows a RoundedBoxView through a plain Android view and leaves all drawing setup to the
 * InitializeFrom and UpdateFrom extension methods. The first runs on every element change and the
 * second on every property change, with the property name passed along. Init has an empty body.
 */
using Android.Content;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Shared.Common.Controls;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class RoundedBoxViewRenderer : ViewRenderer<RoundedBoxView, Android.Views.View>
    {

        public RoundedBoxViewRenderer(Context context) : base(context)
        {
        }

        public static void Init()
        {
        }

        /// <summary>
        /// Typed shortcut to Element. It is passed to the extension methods as is, including
        /// whatever value Element holds during a detach.
        /// </summary>
        RoundedBoxView FormControl => Element;
		
        protected override void OnElementChanged(ElementChangedEventArgs<RoundedBoxView> e)
        {
            base.OnElementChanged(e);
            this.InitializeFrom(FormControl);
        }

        protected override void OnElementPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            this.UpdateFrom(FormControl, e.PropertyName);
        }
    }
}
