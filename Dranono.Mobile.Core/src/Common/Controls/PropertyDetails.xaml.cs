/*
 * A reusable view that shows one property listing: address, price, price qualifier, title, image
 * and deposit. Each value is a bindable string property, or a bool for letting mode, that callers
 * set or bind from outside. Address, price, title and deposit text reach their labels through
 * bindings, because the constructor points those labels' binding context at the view itself.
 * Image, price qualifier and letting mode are instead pushed into named children by change
 * callbacks.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Controls
{
    public partial class PropertyDetails : ContentView
    {
        public static readonly BindableProperty AddressProperty = BindableProperty.Create(nameof(Address), typeof(string), typeof(PropertyDetails), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty PriceProperty = BindableProperty.Create(nameof(Price), typeof(string), typeof(PropertyDetails), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty PriceQualifierProperty = BindableProperty.Create(nameof(PriceQualifier), typeof(string), typeof(PropertyDetails), string.Empty, BindingMode.OneWay, propertyChanged: OnPriceQualifierPropertyChanged);

        /// <summary>
        /// The callback converts the string into the image's source. A null value is skipped, so
        /// the image keeps its previous source. Because the callback fires only on a change, the
        /// empty default never reaches the image.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(PropertyDetails), string.Empty, BindingMode.Default, null, new BindableProperty.BindingPropertyChangedDelegate((bindable, oldValue, newValue) =>
        {
            if (newValue != null)
            {
                ((PropertyDetails)bindable).ImageView.Source = (string)newValue;
            }
        }));

        public static readonly BindableProperty PropertyTitleProperty = BindableProperty.Create(nameof(PropertyTitle), typeof(string), typeof(PropertyDetails), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// This is the only property with a non-empty default, so the deposit caption reads
        /// "Deposit" until a caller overrides it.
        /// </summary>
        public static readonly BindableProperty DepositTextProperty = BindableProperty.Create(nameof(DepositText), typeof(string), typeof(PropertyDetails), "Deposit", BindingMode.OneWay);

        public static readonly BindableProperty DepositProperty = BindableProperty.Create(nameof(Deposit), typeof(string), typeof(PropertyDetails), string.Empty, BindingMode.OneWay, propertyChanged: OnDepositChanged);

        /// <summary>
        /// The callback fires only when the value changes. Until IsLetting is first set to true,
        /// the deposit section keeps whatever visibility the layout gave it.
        /// </summary>
        public static readonly BindableProperty IsLettingProperty = BindableProperty.Create(nameof(IsLetting), typeof(bool), typeof(PropertyDetails), false, BindingMode.OneWay, propertyChanged: OnIsLettingPropertyChanged);

        public PropertyDetails()
        {
            InitializeComponent();

            // Pointing each label's context at this view lets any bindings on those labels resolve
            // against this control's properties. Without it, they would resolve against the
            // context inherited from the page. The image and price qualifier labels are updated by
            // callbacks instead.
            AddressLabel.BindingContext = this;
            PriceLabel.BindingContext = this;
            PriceQualifierLabel.BindingContext = this;
            PropertyTitleLabel.BindingContext = this;
            DepositTextLabel.BindingContext = this;
            DepositLabel.BindingContext = this;
        }

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public string Price
        {
            get => (string)GetValue(PriceProperty);
            set => SetValue(PriceProperty, value);
        }

        private static void OnPriceQualifierPropertyChanged(BindableObject bindableObject, object value, object newValue)
        {
            // A null qualifier is ignored, so the label keeps its last text rather than being
            // cleared.
            if (newValue == null) return;
            ((PropertyDetails)bindableObject).PriceQualifierLabel.Text = (string)newValue;
        }

        public string PriceQualifier
        {
            get => (string)GetValue(PriceQualifierProperty);
            set => SetValue(PriceQualifierProperty, value);
        }

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string PropertyTitle
        {
            get => (string)GetValue(PropertyTitleProperty);
            set => SetValue(PropertyTitleProperty, value);
        }

        public string DepositText
        {
            get => (string)GetValue(DepositTextProperty);
            set => SetValue(DepositTextProperty, value);
        }

        private static void OnDepositChanged(BindableObject bindableObject, object value, object newValue)
        {
            if (newValue == null) return;
            ((PropertyDetails)bindableObject).Deposit = (string)newValue;
        }

        public string Deposit
        {
            get => (string)GetValue(DepositProperty);
            set => SetValue(DepositProperty, value);
        }

        private static void OnIsLettingPropertyChanged(BindableObject bindableObject, object value, object newValue)
        {
            // True shows the deposit section and false hides it, so rentals display a deposit and
            // sales do not.
            if (newValue == null) return;
            ((PropertyDetails)bindableObject).StackLayoutDeposit.IsVisible = (bool)newValue;
        }

        public bool IsLetting
        {
            get => (bool)GetValue(IsLettingProperty);
            set => SetValue(IsLettingProperty, value);
        }
    }
}
