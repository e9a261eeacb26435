/*
 * Displays a viewing status badge whose two bindable properties push their values straight into
 * named child elements from the compiled markup. One property switches the background colour and
 * which icon shows, and the other sets the label text. A close handler hides the whole control.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewingStatusIndicator : ContentView
    {
        /// <summary>
        /// The callback runs only when the value actually changes, so a control left at the default
        /// false keeps whatever look its markup gives it.
        /// </summary>
        public static readonly BindableProperty IsViewingConfirmedProperty =
            BindableProperty.Create(nameof(IsViewingConfirmed), typeof(bool), typeof(ViewingStatusIndicator), false, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (ViewingStatusIndicator)bindable;
                // Each branch sets both icons, so exactly one of them is visible after any change.
                if ((bool)newValue)
                {
                    control.StatusLayout.BackgroundColor = Color.FromHex("2BA072");
                    control.TickImage.IsVisible = true;
                    control.ExclamationImage.IsVisible = false;
                }
                else
                {
                    control.StatusLayout.BackgroundColor = Color.FromHex("E95400");
                    control.TickImage.IsVisible = false;
                    control.ExclamationImage.IsVisible = true;
                }
            });

        public static readonly BindableProperty ViewingStatusTextProperty =
            BindableProperty.Create(nameof(ViewingStatusText), typeof(string), typeof(ViewingStatusIndicator), string.Empty, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (ViewingStatusIndicator)bindable;
                // A null value passes straight through as null label text.
                control.ViewingStatusLabel.Text = (string)newValue;
            });


        public ViewingStatusIndicator()
        {
            InitializeComponent();
        }

        public bool IsViewingConfirmed
        {
            set { SetValue(IsViewingConfirmedProperty, value); }
            get { return (bool)GetValue(IsViewingConfirmedProperty); }
        }

        public string ViewingStatusText
        {
            set { SetValue(ViewingStatusTextProperty, value); }
            get { return (string)GetValue(ViewingStatusTextProperty); }
        }

        /// <summary>
        /// Hides the whole indicator, and nothing in this class makes it visible again.
        /// </summary>
        private void ClosePressed(object sender, EventArgs e)
        {
            if (this.IsVisible)
            {
                this.IsVisible = false;
            }
        }
    }
}
