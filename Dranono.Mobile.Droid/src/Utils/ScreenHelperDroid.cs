/*
 * Reports the current activity's window size and the insets around its visible area in
 * Xamarin.Forms units, converting from device pixels through the activity's display density.
 */
using Android.Widget;
using MvvmCross.Plugin.Visibility;
using Plugin.CurrentActivity;
using Dranono.Mobile.Shared.Common.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.Utils
{
    [MvvmCross.PreserveAttribute]
    internal class ScreenHelperDroid : IScreenHelper
    {
        public Rectangle ScreenSize
        {
            get
            {
                FrameLayout root = (FrameLayout)CrossCurrentActivity.Current.Activity.Window.DecorView;
                return new Rectangle(
                    0,
                    0,
                    CrossCurrentActivity.Current.Activity
                          .FromPixels(root.Width),
                    CrossCurrentActivity.Current.Activity
                          .FromPixels(root.Height));
            }
        }

        public Thickness ScreenOffsets
        {
            get
            {
                Android.Views.View root = (FrameLayout)CrossCurrentActivity.Current.Activity.Window.DecorView;

                Android.Graphics.Rect r = new Android.Graphics.Rect();
                // The visible display frame excludes areas such as the status bar, navigation bar
                // and an open keyboard. The offsets are its distance from each edge of the decor
                // view.
                root.GetWindowVisibleDisplayFrame(r);

                // A decor height of 2000 pixels with a frame bottom of 1850 gives a 150-pixel
                // bottom offset before conversion.
                var heightPixels = root.Height;
                var widthPixels = root.Width;

                return new Thickness()
                {
                    Top = FromPixels(r.Top),
                    Bottom = FromPixels(heightPixels - r.Bottom),
                    Right = FromPixels(widthPixels - r.Right),
                    Left = FromPixels(r.Left)
                };
            }
        }

        private double FromPixels(int value)
        {
            return CrossCurrentActivity.Current.Activity.FromPixels(value);
        }
    }
}
