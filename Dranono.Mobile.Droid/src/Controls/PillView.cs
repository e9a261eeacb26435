/*
 * Displays a non-clickable Material chip showing a status, styled from a small set of colour
 * roles. Both constructors run Initialize, which sizes the chip from screen density and applies
 * the current colours. Assigning Status copies its text and colour. Every colour assignment, and
 * every attachment to a window, re-runs UpdateColors. UpdateColors hides the chip for the Default
 * role and otherwise sets its text, stroke and background colours.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;
using Google.Android.Material.Chip;
using Dranono.Mobile.Core.Common.ViewModels;

namespace Dranono.Mobile.Droid.Controls
{
    public class PillView : Chip
    {
        private StatusPillViewModel _status;
        private StatusPillViewModelColor _color;

        public PillView(Context context) : base(context)
        {
            Initialize();

        }

        public PillView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Sizes are given in dp and multiplied by density, so at density 3.0 the minimum
            // height is 72 pixels and the stroke is 3 pixels.
            var density = Resources.DisplayMetrics.Density;

            ChipMinHeight = 24 * density;
            ChipStartPadding = 2 * density;
            ChipEndPadding = 2 * density;
            ChipStrokeWidth = 1 * density;

            Clickable = false;

            // Make the font smaller.
            SetTextAppearanceResource(Resource.Style.TextAppearance_AppCompat_Caption);

            UpdateColors();
        }

        public StatusPillViewModel Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                // A null status resets the text to empty and the colour to Default, which hides
                // the chip.
                if (Status != null)
                {
                    Text = _status.Text;
                    Color = _status.Color;
                }
                else
                {
                    Text = string.Empty;
                    Color = StatusPillViewModelColor.Default;
                }
            }
        }

        public StatusPillViewModelColor Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                UpdateColors();
            }
        }

        /// <summary>
        /// Re-applies the current colour role each time the chip is attached to a window.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            UpdateColors();
        }

        void UpdateColors()
        {
            int btnTextColorResId;
            int strokeColorResId;
            int backgroundColorResId;
            // The filled roles (Primary, Success, Secondary and Warning) use white text on a
            // background that matches the stroke. Light and Default are outlined, with a white
            // background and text that matches the stroke.
            switch (Color)
            {
                case StatusPillViewModelColor.Primary:
                    btnTextColorResId = Android.Resource.Color.White;
                    strokeColorResId = Resource.Color.dark_blue;
                    backgroundColorResId = Resource.Color.dark_blue;
                    break;
                case StatusPillViewModelColor.Success:
                    btnTextColorResId = Android.Resource.Color.White;
                    strokeColorResId = Resource.Color.pillview_green_stroke;
                    backgroundColorResId = Resource.Color.pillview_green_stroke;
                    break;
                case StatusPillViewModelColor.Secondary:
                    btnTextColorResId = Android.Resource.Color.White;
                    strokeColorResId = Resource.Color.medium_grey;
                    backgroundColorResId = Resource.Color.medium_grey;
                    break;
                case StatusPillViewModelColor.Warning:
                    btnTextColorResId = Android.Resource.Color.White;
                    strokeColorResId = Resource.Color.pillview_orange_stroke;
                    backgroundColorResId = Resource.Color.pillview_orange_stroke;
                    break;
                case StatusPillViewModelColor.Light:
                    btnTextColorResId = Resource.Color.medium_grey;
                    strokeColorResId = Resource.Color.medium_grey;
                    backgroundColorResId = Android.Resource.Color.White;
                    break;
                case StatusPillViewModelColor.Default:
                default:
                    btnTextColorResId = Resource.Color.pillview_green_stroke;
                    strokeColorResId = Resource.Color.pillview_green_stroke;
                    backgroundColorResId = Android.Resource.Color.White;
                    break;
            }

            // Default only hides the chip. Its colours are resolved but not applied, so the chip
            // keeps its earlier colours until another role is set.
            if (Color == StatusPillViewModelColor.Default)
            {
                Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                Visibility = Android.Views.ViewStates.Visible;
                // The text colour is resolved to a concrete colour through the context, while the
                // stroke and background are set from resource ids.
                SetTextColor(new Color(ContextCompat.GetColor(Context, btnTextColorResId)));
                SetChipStrokeColorResource(strokeColorResId);
                SetChipBackgroundColorResource(backgroundColorResId);
            }
        }
    }
}
