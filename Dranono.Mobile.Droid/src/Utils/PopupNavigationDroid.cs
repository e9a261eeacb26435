/*
 * Shows Xamarin.Forms popup pages on Android by adding their native renderer views directly to the
 * current activity's window decor view, outside the normal page navigation. A popup is parented to
 * the main page and laid out to the full screen size before its view is added. GetOrCreateRenderer
 * stores the renderer on the page, so RemovePopup later finds the same view that AddPopup
 * attached.
 */
using Android.Widget;
using MvvmCross;
using MvvmCross.Navigation;
using Plugin.CurrentActivity;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Common.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using IVisualElementRenderer = Xamarin.Forms.Platform.Android.IVisualElementRenderer;

namespace Dranono.Mobile.Droid.Utils
{
    [MvvmCross.PreserveAttribute]
    class PopupNavigationDroid : IPopupNavigation
    {
        public void AddPopup(BasePopupPage page)
        {
            if (DecoreView == null)
            {
                return;
            }

            page.Parent = Application.Current.MainPage;

            page.Layout(IoC.Container
                                .Get<IScreenHelper>().ScreenSize);

            var renderer = GetOrCreateRenderer(page);
            if (renderer == null)
            {
                return;
            }
            DecoreView.AddView(renderer.View);
        }

        public void RemovePopup(BasePopupPage page)
        {
            IVisualElementRenderer renderer = GetOrCreateRenderer(page);
            if (DecoreView == null || renderer == null)
            {
                return;
            }
            DecoreView.RemoveView(renderer.View);
        }

        public void RemoveLastPopup()
        {
            if (DecoreView?.ChildCount > 0)
            {
                var pos = DecoreView.ChildCount - 1;
                // AddPopup appends each popup as the last child, so removing the highest child
                // index removes the newest view.
                DecoreView.RemoveViewAt(pos);
            }
        }

        private static FrameLayout DecoreView
        {
            get { return (FrameLayout)CrossCurrentActivity.Current.Activity.Window?.DecorView; }
        }

        public static IVisualElementRenderer GetOrCreateRenderer(VisualElement bindable)
        {
            var renderer = Platform.GetRenderer(bindable);

            // A renderer is only created when none exists and an activity is available. Otherwise
            // null is returned and callers stop.
            if (renderer == null && CrossCurrentActivity.Current.Activity != null)
            {
                renderer = Platform.CreateRendererWithContext(bindable, CrossCurrentActivity.Current.Activity);
                Platform.SetRenderer(bindable, renderer);
            }

            return renderer;
        }
    }
}
