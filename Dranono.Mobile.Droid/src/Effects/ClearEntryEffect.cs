/*
 * Adds a search icon on the start side and a clear icon on the end side of an Android text field,
 * and empties the field when the clear icon is tapped. On attach the effect loads both bitmaps,
 * scales them to a fixed width and the field's line height, and installs a text watcher. The
 * watcher swaps the icons as text is entered and installs a touch listener that hit-tests the end
 * icon. Losing focus strips all icons until characters are next typed.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;
using Convert = System.Convert;
using View = Android.Views.View;

namespace Dranono.Mobile.Droid.Effects
{
    public class ClearEntryEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            ConfigureControl();
        }

        protected override void OnDetached() { }

        private void ConfigureControl()
        {
            var control = Control as EditText;
            Drawable leftDrawable = null;
            Drawable rightDrawable = null;

            var searchImageResourceId = DrawableUtils.DrawableResourceIdForName("Search");
            var cancelImageResourceId = DrawableUtils.DrawableResourceIdForName("Cross");

            var searchBitmap = BitmapFactory.DecodeResource(Android.App.Application.Context.Resources, searchImageResourceId);
            var clearBitmap = BitmapFactory.DecodeResource(Android.App.Application.Context.Resources, cancelImageResourceId);

            var imageWidth = GetImageWidth();
            var imageHeight = control.LineHeight;

            // A bitmap that cannot be decoded leaves its drawable null, and a null slot just shows
            // no icon.
            if (searchBitmap != null)
            {
                leftDrawable = DrawableUtils.GetSizedBitmapImageToFit(Android.App.Application.Context.Resources, searchBitmap, imageWidth, imageHeight);
            }

            if (clearBitmap != null)
            {
                rightDrawable = DrawableUtils.GetSizedBitmapImageToFit(Android.App.Application.Context.Resources, clearBitmap, imageWidth, imageHeight);

            }

            control.AddTextChangedListener(new OnTextChangedListener(control, leftDrawable, rightDrawable));
            control.FocusChange += EditText_FocusChange;
        }

        /// <summary>
        /// 30 is scaled by the screen density rounded to a whole number; at a density of 2.625 the
        /// factor becomes 3, giving 90 pixels.
        /// </summary>
        private int GetImageWidth()
        {
            return 30 * Convert.ToInt32(Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }

        private void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var entryEditText = (EditText)sender;
            // Removes every compound drawable when focus leaves; they come back the next time
            // characters are inserted.
            if (!e.HasFocus)
            {
                entryEditText.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
            }
        }
    }

    public class OnTextChangedListener : Java.Lang.Object, Android.Text.ITextWatcher
    {
        private readonly Drawable _leftImage;
        private readonly Drawable _rightImage;

        private EditText _editText;

        public OnTextChangedListener(EditText editText, Drawable leftImage, Drawable rightImgae)
        {
            _editText = editText;
            _leftImage = leftImage;
            _rightImage = rightImgae;
        }

        public void AfterTextChanged(Android.Text.IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// count is how many characters this edit inserted, not the text length, so typing shows
        /// both icons while a pure deletion leaves only the search icon.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            if (count != 0)
            {
                _editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(_leftImage, null, _rightImage, null);
                // Each insertion installs a fresh touch listener, replacing the one set before.
                _editText.SetOnTouchListener(new OnDrawableTouchListener(_rightImage));
            }
            else
            {
                _editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(_leftImage, null, null, null);
            }
        }
    }

    public class OnDrawableTouchListener: Java.Lang.Object, View.IOnTouchListener
    {
        private readonly Drawable _rightImage;

        public OnDrawableTouchListener(Drawable rightImage)
        {
            _rightImage = rightImage;
        }

        public bool OnTouch(View v, Android.Views.MotionEvent e)
        {
            if(v is EditText editText && e.Action == Android.Views.MotionEventActions.Up)
            {
                if (editText.Text != null)
                {
                    editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, _rightImage, null);
                }
                
                if (editText.GetCompoundDrawables().Length > 1)
                {
                    // Index 2 is the end-side drawable; a release whose X lies within that
                    // drawable's width from the right edge clears the text. With a 400-pixel field
                    // and a 90-pixel icon, an X of 310 or more counts as a tap on the icon.
                    if(editText.GetCompoundDrawables()[2] != null && e.GetX() >= (editText.Width - editText.GetCompoundDrawables()[2].Bounds.Width()))
                    {
                        editText.Text = string.Empty;
                        // Returning true consumes the release; any other touch returns false so
                        // the field handles it normally.
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
