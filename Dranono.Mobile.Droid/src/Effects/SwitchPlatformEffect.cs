/*
 * Recolors an Android SwitchCompat's track and thumb from the attached SwitchEffect. On attach it
 * stores four colors in fields and tints the switch for its current state. Later toggles reuse
 * those stored colors, so the effect's colors are read only once. The effect's IsChecked, when
 * set, takes priority over the native checked state.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using AndroidX.AppCompat.Widget;
using Dranono.Mobile.Shared.Common.Effects;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.Effects
{
    public class SwitchPlatformEffect : PlatformEffect
    {
        /// <summary>
        /// Set only in OnAttached when the control is a SwitchCompat and a SwitchEffect exists;
        /// otherwise they keep their default values.
        /// </summary>
        private Xamarin.Forms.Color _trackUncheckedColor;
        private Xamarin.Forms.Color _trackCheckedColor;
        private Xamarin.Forms.Color _thumbUncheckedColor;
        private Xamarin.Forms.Color _thumbCheckedColor;

        protected override void OnAttached()
        {
            try
            {
                var effect = (SwitchEffect)Element.Effects.FirstOrDefault(e => e is SwitchEffect);
                if (effect != null)
                {
                    if (Control is SwitchCompat control)
                    {
                        _trackUncheckedColor = effect.TrackColor;
                        _trackCheckedColor = effect.CheckedTrackColor;
                        _thumbUncheckedColor = Xamarin.Forms.Color.White;
                        // The checked thumb is the checked track color lightened by 0.15
                        // luminosity so it stands out against the track.
                        _thumbCheckedColor = effect.CheckedTrackColor.AddLuminosity(0.15);
                        SetColorFilters(control, control.Checked);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the effect or tinting is only logged, so attaching
                // never throws.
                System.Console.WriteLine("Cannot set property on attached control. Error: " + ex.Message);
            }
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);
            try
            {
                // Only toggling triggers a recolor; other property changes leave the tints as they
                // are.
                if (args.PropertyName == "IsToggled")
                {
                    if (Control is SwitchCompat control)
                    {
                        var effect = (SwitchEffect)Element.Effects.FirstOrDefault(e => e is SwitchEffect);
                        var toggled = control.Checked;

                        if (effect != null)
                        {
                            // A non-null IsChecked overrides the native state, so the colors
                            // follow the effect's value rather than the switch's.
                            if (effect.IsChecked != null)
                            {
                                toggled = (bool)effect.IsChecked;
                            }
                        }
                        SetColorFilters(control, toggled);
                    }
                }
            }
            catch (ObjectDisposedException oEx)
            {
                System.Console.WriteLine("SwitchCompat object is disposed and cannot be used. Error: " + oEx.Message);
            }
        }

        /// <summary>
        /// Multiply blends each drawable's own pixels with the chosen color rather than replacing
        /// them.
        /// </summary>
        private void SetColorFilters(SwitchCompat switchControl, bool state)
        {

            if (state)
            {
                switchControl.TrackDrawable.SetColorFilter(_trackCheckedColor.ToAndroid(), PorterDuff.Mode.Multiply);
                switchControl.ThumbDrawable.SetColorFilter(_thumbCheckedColor.ToAndroid(), PorterDuff.Mode.Multiply);
            }
            else
            {
                switchControl.TrackDrawable.SetColorFilter(_trackUncheckedColor.ToAndroid(), PorterDuff.Mode.Multiply);
                switchControl.ThumbDrawable.SetColorFilter(_thumbUncheckedColor.ToAndroid(), PorterDuff.Mode.Multiply);
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
