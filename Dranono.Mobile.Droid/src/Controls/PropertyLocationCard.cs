/*
 * A card that inflates a location layout and shows one address, taken from the address attribute
 * in XML or set through Address in code.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{
    public class PropertyLocationCard : LinearLayout {
        private TextView _addressTextView;

        public PropertyLocationCard(Context context) : base(context) {
            Initialize();
        }

        public PropertyLocationCard(Context context, IAttributeSet attrs) : base(context, attrs) {
            Initialize();
            ApplyStyledAttributes(context, attrs);
        }

        /// <summary>
        /// Must run before ApplyStyledAttributes, since it binds the text view that Address writes
        /// to.
        /// </summary>
        private void Initialize() {
            var view = Inflate(Context, Resource.Layout.property_location_card, this);
            _addressTextView = view.FindViewById<TextView>(Resource.Id.addressTextView);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs) {
            var styledAttrs = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.PropertyLocationCard, 0, 0);
            // Null when the attribute is absent, and that null is written to the view as the
            // address text.
            var address = styledAttrs.GetString(Resource.Styleable.PropertyLocationCard_address);
            Address = address;
        }

        /// <summary>
        /// Backed by the text view alone, so the getter returns whatever the view currently shows.
        /// </summary>
        public string Address 
        {
            get => _addressTextView.Text;
            set => _addressTextView.Text = value;
        }
    }
}
