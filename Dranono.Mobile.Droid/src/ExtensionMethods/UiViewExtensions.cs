/*
 * Mirrors a Xamarin.Forms RoundedBoxView onto a native Android view by giving it a
 * GradientDrawable background whose fill, corner radius and border follow the Forms properties.
 * InitializeFrom builds the drawable once, and UpdateFrom then reacts to single property-change
 * names and edits that same drawable in place. The corner and border helpers do nothing unless the
 * background is a GradientDrawable, so InitializeFrom must run before any update takes effect.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Android.Graphics.Drawables;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Controls;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.ExtensionMethods
{
    public static class UiViewExtensions
    {
        public static void InitializeFrom(this View nativeControl, RoundedBoxView formsControl)
        {
            if (nativeControl == null || formsControl == null)
            {
                return;
            }

            // A fresh drawable replaces whatever background the view had, and it is the object the
            // later helpers look for.
            GradientDrawable drawable = new GradientDrawable();
            drawable.SetColor(formsControl.BackgroundColor.ToAndroid());
            nativeControl.Background = drawable;

            UpdateCornerRadius(nativeControl, formsControl.CornerRadius);
            UpdateBorder(nativeControl, formsControl.BorderColor, formsControl.BorderThickness);
        }

        public static void UpdateFrom(this View nativeControl, RoundedBoxView formsControl, string propertyChanged)
        {
            if (nativeControl == null || formsControl == null)
            {
                return;
            }

            if (propertyChanged == RoundedBoxView.CornerRadiusProperty.PropertyName)
            {
                UpdateCornerRadius(nativeControl, formsControl.CornerRadius);
            }

            if (propertyChanged == Xamarin.Forms.VisualElement.BackgroundColorProperty.PropertyName)
            {
                var backgroundDrawable = nativeControl.Background as GradientDrawable;
                backgroundDrawable?.SetColor(formsControl.BackgroundColor.ToAndroid());
            }

            // SetStroke needs both width and color, so a change to either property reapplies the
            // whole border.
            if (propertyChanged == RoundedBoxView.BorderColorProperty.PropertyName)
            {
                UpdateBorder(nativeControl, formsControl.BorderColor, formsControl.BorderThickness);
            }

            if (propertyChanged == RoundedBoxView.BorderThicknessProperty.PropertyName)
            {
                UpdateBorder(nativeControl, formsControl.BorderColor, formsControl.BorderThickness);
            }
        }

        public static void UpdateBorder(this View nativeControl, Xamarin.Forms.Color color, int thickness)
        {
            GradientDrawable backgroundDrawable = nativeControl.Background as GradientDrawable;
            if (backgroundDrawable != null)
            {
                // Thickness is scaled by a fixed factor of 3, so a thickness of 2 gives a 6-pixel
                // stroke.
                var px = thickness * 3;
                backgroundDrawable.SetStroke(px, color.ToAndroid());
            }
        }

        public static void UpdateCornerRadius(this View nativeControl, double cornerRadius)
        {
            GradientDrawable backgroundDrawable = nativeControl.Background as GradientDrawable;
            if (backgroundDrawable != null)
            {
                // Convert corner radius to pixels
                var px = (float)(cornerRadius * 3.7);
                // A radius of 10 becomes 37 pixels.
                backgroundDrawable.SetCornerRadius(px);
            }
        }
    }
}
