using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Shared.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = System.Drawing.Color;
using View = Android.Views.View;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    /// <summary>
    /// Runs BorderlessSearchBar commands on focus, on clear and after a typing delay, and can
    /// restyle the native background.
    /// </summary>
    public class BorderlessSearchBarRenderer : SearchBarRenderer
    {
        /// <summary>
        /// True from scheduling a timer until it fires; changes in between schedule nothing, so a
        /// burst of typing runs the command once.
        /// </summary>
        private bool _textChangeCommandTriggerPending;
        /// <summary>
        /// Zero runs the command on the next timer tick.
        /// </summary>
        private TimeSpan _textChangedTriggerDelay = TimeSpan.Zero;
        
        public BorderlessSearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            // Initial creation. Subsequent changes in the searchbar props are handled by OnElementPropertyChanged.
            if (e.OldElement != null) { return; }

            var searchBar = e.NewElement;
            if (searchBar == null) return;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                // On API 24 and later this overrides any HeightRequest set by the page.
                searchBar.HeightRequest = 50;
            }

            // Notify subscribers when the SearchBar gets focus.
            searchBar.Focused += SearchBar_Focused;
            

            // If the Element has our own SearchBar class, we need to process additional capabilities.
            if (!(e.NewElement is BorderlessSearchBar formsSearchBar)) return;

            // To catch the Clear vent, we need access to the X button. But, there's no remote access to it.
            // Instead, we locate it ourselves, and hook up our own event handling.
            int searchCloseButtonId = Control.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
            // The id resolves to 0 and the view to null if the platform lacks this button, leaving
            // clearing unhooked.
            ImageView closeButton = Control.FindViewById<ImageView> (searchCloseButtonId);

            // This listener replaces the SearchView's own click handling for the X, so clearing is
            // left to TextClearedCommand.
            if ((closeButton != null) && (formsSearchBar.TextClearedCommand != null))
                closeButton.SetOnClickListener (new ClearTextClickListener(this));

            // We also want to watch for text changes, and react to them if a binding is supplied. In order to receive the 
            // change events, need to hook them in in addition to what Xamarin.Forms provides by default.
            if (formsSearchBar.TextChangedCommand != null)
                Control.QueryTextChange += Control_QueryTextChange;            
            
            if (formsSearchBar.ApplyStyleToAndroid)
            {
                Control.Background = DrawableUtils.GetDrawableForResource(Context, Resource.Drawable.searchbar_background);                //support transparent background for search bar background <API 23
                // 23 is API level M.
                if ((int)Build.VERSION.SdkInt < 23)      //Build.VERSION_CODES.M
                {
                    int plateId = Resources.GetIdentifier("android:id/search_plate", null, null);
                    Control.FindViewById(plateId).SetBackgroundColor(Android.Graphics.Color.Transparent);
                }
            }

            int delayMillis = formsSearchBar.TextChangedCommandDelay;
            if (delayMillis > 0)
            {
                // e.g. 300 gives 0.3 s; zero or negative leaves the delay at zero.
                _textChangedTriggerDelay = new TimeSpan(0, 0, 0, 0, delayMillis); 
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var formsSearchBar = Element as BorderlessSearchBar;

            // Negative values are clamped to zero.
            if ((e.PropertyName == BorderlessSearchBar.TextChangedCommandDelayProperty.PropertyName) && (formsSearchBar != null))
            {
                int delayMillis = formsSearchBar.TextChangedCommandDelay;

                if (delayMillis < 0)
                {
                    _textChangedTriggerDelay = TimeSpan.Zero;
                }
                else
                {
                    _textChangedTriggerDelay = new TimeSpan(0, 0, 0, 0, delayMillis);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);            

            // Mirrors the subscription condition used in OnElementChanged.
            if (Element is BorderlessSearchBar formsSearchBar)
            {                
                if (formsSearchBar.TextChangedCommand != null)
                    Control.QueryTextChange -= Control_QueryTextChange;
            }
        }

        // Support to clear search text when the X (clear) button is tapped.
        internal class ClearTextClickListener : Java.Lang.Object, View.IOnClickListener
        {
            /// <summary>
            /// Kept so the current Element is read at click time.
            /// </summary>
            private readonly BorderlessSearchBarRenderer _renderer;

            public ClearTextClickListener(BorderlessSearchBarRenderer renderer)
            {
                _renderer = renderer;
            }

            public void OnClick (View v)
            {
                if (_renderer != null)
                {
                    if (_renderer.Element is BorderlessSearchBar formsSearchBar)
                    {
                        if (formsSearchBar.TextClearedCommand != null)
                        {
                            // Exec the command if possible.
                            if (formsSearchBar.TextClearedCommand.CanExecute(null))
                                formsSearchBar.TextClearedCommand.Execute(null);

                            // Keep the searchbar focused after tapping on the x, instead of
                            // closing the keyboard.
                            formsSearchBar.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The event's text is ignored; the command reads Control.Query when the timer fires, so it
        /// sees the latest text.
        /// </summary>
        private void Control_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            if (Element is BorderlessSearchBar formsSearchBar)
            {
                if ((formsSearchBar.TextChangedCommand != null) && (!_textChangeCommandTriggerPending))
                {
                    // Trigger only after a small delay, in case other mutations happen quickly.
                    Device.StartTimer(_textChangedTriggerDelay, () => ExecuteTextChangedCommand());
                    // The handler and the timer callback both run on the UI thread, so this flag
                    // is set before the callback can clear it.
                    _textChangeCommandTriggerPending = true;
                }
            }
        }
        /// <summary>
        /// Passes the current query to FocusedCommand if it can execute.
        /// </summary>
        private void SearchBar_Focused(object sender, FocusEventArgs e)
        {
            if (Element is BorderlessSearchBar formsSearchBar)
            {
                // Execute subscriber command, if any, with the SearchBar's text.
                if ((formsSearchBar.FocusedCommand != null) && (formsSearchBar.FocusedCommand.CanExecute(Control.Query)))
                    formsSearchBar.FocusedCommand.Execute(Control.Query);
            }
        }

        private bool ExecuteTextChangedCommand()
        {
            // Cleared first so text changes made while the command runs can schedule the next run.
            _textChangeCommandTriggerPending = false;
            if (Element is BorderlessSearchBar formsSearchBar)
            {
                // Execute subscriber command, if any, with the SearchBar's text.
                if ((formsSearchBar.TextChangedCommand != null) && (formsSearchBar.TextChangedCommand.CanExecute(Control.Query)))
                    formsSearchBar.TextChangedCommand.Execute(Control.Query);
            }
            // Returning false stops the timer, so each schedule fires once.
            return false;
        }
    }
}
