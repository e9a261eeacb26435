/*
 * Shows a property address in a PropertyLocationCard next to a selection icon, and turns a tap on
 * the view into SelectPropertyCommand. AllowSelection both shows the icon and gates the command.
 * It starts false, so taps do nothing until it is set to true.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{
	public class PropertySelectionView : LinearLayout
	{
		private PropertyLocationCard _propertyLocationCard;
		private ImageView _selectionImage;
		private bool _allowSelection;

		public ICommand SelectPropertyCommand { get; set; }

		public string Address
		{
			get => _propertyLocationCard.Address;
			set { _propertyLocationCard.Address = value; }
		}

		public bool AllowSelection
		{
			get => _allowSelection;
			set
			{
				_allowSelection = value;
				_selectionImage.Visibility = _allowSelection ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		public PropertySelectionView(Context context) : base(context)
		{
			Initialize();
		}

		public PropertySelectionView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
			ApplyStyledAttributes(context, attrs);
		}

		private void Initialize()
		{
			var view = Inflate(Context, Resource.Layout.control_property_selection_view, this);

			_propertyLocationCard = view.FindViewById<PropertyLocationCard>(Resource.Id.PropertyLocationCard);
			_selectionImage = view.FindViewById<ImageView>(Resource.Id.LocationSelectionImage);

			// Marks the layout itself as clickable so that its Click event, handled below, fires.
			this.Clickable = true;
			this.Click += PropertySelectionView_Click;
		}

		private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
		{
			// The code-only constructor never reaches this method, so the icon and tint there stay
			// as the layout defines them.
			if (context != null && attrs != null)
			{
				var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.PropertySelection, 0, 0);

				// When the attributes are missing, the icon falls back to icon_keyboard_next and
				// the tint falls back to gray300.
				_selectionImage.SetImageResource(typedArray.GetResourceId(Resource.Styleable.PropertySelection_selectionIcon, Resource.Drawable.icon_keyboard_next));
				_selectionImage.SetColorFilter(typedArray.GetColor(Resource.Styleable.PropertySelection_selectionColour, context.Resources.GetColor(Resource.Color.gray300).ToArgb()));
			}
		}

		private void PropertySelectionView_Click(object sender, System.EventArgs e)
		{
			if (AllowSelection)
			{
				// The command is executed with null as its parameter.
				SelectPropertyCommand?.Execute(null);
			}
		}
	}
}
