/*
 * Provides a modal popup page on top of BasePage. It has no alert toolbar item and draws over a
 * translucent black backdrop. When HasSystemPadding is true, children are laid out inside the
 * screen offsets reported by IScreenHelper. Changes to Padding or HasSystemPadding force a fresh
 * layout, and background taps are relayed to a BasePopupViewModel if one is bound.
 */
using NLog;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Common.Infrastructure;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Base
{
    [RenderWith(typeof(_PopupPageRenderer))]
    public class BasePopupPage : BasePage
    {
        protected readonly ILogger Logger;

        public static readonly BindableProperty HasSystemPaddingProperty = BindableProperty.Create("HasSystemPadding", typeof(bool), typeof(BasePopupPage), defaultValue: true, defaultBindingMode: BindingMode.OneWay, validateValue: null);

        /// <summary>
        /// Set to true if the popup should be positioned accounting for the the status bar height and navigation bar height.
        /// </summary>
        public bool HasSystemPadding
        {
            get { return (bool)GetValue(HasSystemPaddingProperty); }
            set { SetValue(HasSystemPaddingProperty, value); }
        }
        /// <summary>
        /// Gets the height of the status bar and navigation bar - this should always be if HasSystemPadding is set to True.
        /// </summary>
        /// <value>The system padding.</value>
        public Thickness SystemPadding
        {
            get
            {
                // When no helper is returned, a warning is logged and zero padding is used, so
                // layout goes ahead without an inset.
                var screenHelper = IoC.Container.Get<IScreenHelper>();
                if (screenHelper == null)
                {
                    Logger.Warn("Could not get instance of Screen helper on iOS");
                    return new Thickness();
                }
                return screenHelper.ScreenOffsets;
            }
        }

        public BasePopupPage() : base() 
        {
            Logger = LogManager.GetLogger(GetType().FullName);
            BackgroundColor = Color.FromHex("#80000000");
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Forcing layout makes LayoutChildren run again with the new insets or the new switch.
            if (propertyName == "Padding" || propertyName == "HasSystemPadding")
                ForceLayout();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves back-button handling to the default behaviour instead of
            // consuming it.
            return false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (Device.RuntimePlatform == Device.iOS)
                Layout(IoC.Container.Get<IScreenHelper>().ScreenSize);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            if (!HasSystemPadding)
            {
                base.LayoutChildren(x, y, width, height);
                return;
            }
            // Example: a 400 x 800 area with offsets Top 20 and Bottom 34 gives y = 20 and height
            // = 746 for the children.
            var padding = SystemPadding;
            x += padding.Left;
            y += padding.Top;
            width -= padding.Left + padding.Right;
            height -= padding.Top + padding.Bottom;
            base.LayoutChildren(x, y, width, height);
        }

        /// <summary>
        /// Virtual so that derived popups can react to background taps in their own way.
        /// </summary>
        public virtual void SendBackgroundTap()
        {
            (BindingContext as BasePopupViewModel)?.OnPageBackgroundTapped();
        }
    }

    /// <summary>
    /// Empty type named as the renderer in the RenderWith attribute on BasePopupPage.
    /// </summary>
    internal class _PopupPageRenderer
    {
        public _PopupPageRenderer() { }
    }
}
