/*
 * Shows a contact card with a round avatar, a name, a title and a subtitle, plus phone and message
 * buttons that pass taps on to bindable commands. Initialize inflates control_lpe_details_card,
 * caches the views, adds the circle crop and wires both button clicks. The XML constructor then
 * applies the styled attributes through the public properties, so their rules, such as ignoring an
 * empty title, also hold for values from markup.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;
using MvvmCross.Commands;

namespace Dranono.Mobile.Droid.Controls
{
	public class LpeDetailsCard : LinearLayout
	{
		private MvxCachedImageView _lpeAvatar;
		private TextView _title;
		private TextView _subTitle;
		private bool _showTitle;
		public IMvxCommand CallLpeCommand { get; set; }
		public IMvxCommand MessageLpeCommand { get; set; }
		public string ContactNumber { get; set; }

		private TextView _fullName;

		public string FullName
		{
			get => _fullName.Text;
			set { _fullName.Text = value; }
		}

		public string Avatar
		{
			get => _lpeAvatar.ImagePath;
			set { _lpeAvatar.ImagePath = value; }
		}

		public LpeDetailsCard(Context context) : base(context)
		{
			Initialize();
		}

		public LpeDetailsCard(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();

			ApplyStyledAttributes(context, attrs);
		}

		private void Initialize()
		{
			var view = Inflate(Context, Resource.Layout.control_lpe_details_card, this);

			_title = view.FindViewById<TextView>(Resource.Id.LpeDetailsCardTitle);
			_subTitle = view.FindViewById<TextView>(Resource.Id.LpeDetailsCardSubTitle);
			_fullName = view.FindViewById<TextView>(Resource.Id.LpeDetailsCardFullName);
			_lpeAvatar = view.FindViewById<MvxCachedImageView>(Resource.Id.LpeProfileAvatar);
			// Added once during setup, so every image later set through Avatar is cropped to a
			// circle.
			_lpeAvatar.Transformations.Add(new CircleTransformation());

			var phoneButton = view.FindViewById<ImageButton>(Resource.Id.LpeDetailsCardContactByPhone);
			// The handlers read the command properties only when a click happens, so the commands
			// can be bound or replaced at any time after construction.
			phoneButton.Click += CallLpeClick;
			var messageButton = view.FindViewById<ImageButton>(Resource.Id.LpeDetailsCardContactByEmail);
			messageButton.Click += MessageLpeClick;
		}

		private void CallLpeClick(object sender, EventArgs e)
		{
			// When no command is bound, a tap does nothing.
			CallLpeCommand?.Execute();
		}

		private void MessageLpeClick(object sender, EventArgs e)
		{
			MessageLpeCommand?.Execute();
		}

		private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
		{
			var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.LpeDetailsCard, 0, 0);
			var fullName = typedArray.GetString(Resource.Styleable.LpeDetailsCard_fullName);
			FullName = fullName;

			var titleText = typedArray.GetString(Resource.Styleable.LpeDetailsCard_titleText);
			Title = titleText;

			// Without the attribute the title stays visible.
			var showTitle = typedArray.GetBoolean(Resource.Styleable.LpeDetailsCard_showTitle, true);
			ShowTitle = showTitle;

			var subTitleText = typedArray.GetString(Resource.Styleable.LpeDetailsCard_subTitleText);
			SubTitle = subTitleText;
		}

		public bool ShowTitle
		{
			get => _showTitle;
			set
			{
                _showTitle = value;
                _title.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		public string Title
		{
			get => _title.Text;
			set
			{
				// Null or empty values are ignored, so the text already in the view, from the
				// layout or an earlier set, stays; the title cannot be cleared through this
				// setter.
				if (!string.IsNullOrEmpty(value))
				{
					_title.Text = value;
				}
			}
		}

		public string SubTitle
		{
			get => _subTitle.Text;
			set
			{
				// Same rule as Title: a null or empty subtitle leaves the current text unchanged.
				if (!string.IsNullOrEmpty(value))
				{
					_subTitle.Text = value;
				}
			}
		}
	}
}
