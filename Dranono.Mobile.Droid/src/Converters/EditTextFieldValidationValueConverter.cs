/*
 * Maps a bool binding value to an edit text background drawable: true gives the error background
 * and false the normal one, both loaded through the application context.
 */
using System;
using System.Globalization;
using AndroidX.Core.Content;
using Android.App;
using MvvmCross.Converters;

namespace Dranono.Mobile.Droid.Converters
{
    public class EditTextFieldValidationValueConverter : MvxValueConverter<bool>
    {
        /// <summary>
        /// The targetType, parameter and culture arguments are not used.
        /// </summary>
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
                return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.edit_text_background_error);
            else
                return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.edit_text_background_normal);
        }
    }
}
