/*
 * A tappable card row that inflates a layout with an icon, a title, a chevron and a separator
 * line, then lets XML attributes and code configure them. Initialize must run first in every
 * constructor, because it binds the child views that ApplyStyledAttributes and
 * LineSeparatorIsVisible write to. Any click on the card is passed on to TapCommand.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{
    public class IconTitleCard : LinearLayout
    {
        private ImageView _titleIconImageView;
        private ImageView _chevronImageView;
        private TextView _titleTextView;
        private Android.Views.View _lineSeparatorView;
        /// <summary>
        /// Mirrors the separator's visibility as last set through LineSeparatorIsVisible. It stays
        /// false until that setter runs, so with the one-argument constructor it does not follow
        /// the inflated layout.
        /// </summary>
        private bool _lineSeparatorIsVisible;

        /// <summary>
        /// Used when the card is created in code: no attributes are read, so the child views keep
        /// the values from the inflated layout.
        /// </summary>
        public IconTitleCard(Context context) : base(context)
        {
            Initialize();
        }

        public IconTitleCard(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.icon_title_card, this);
            _titleIconImageView = view.FindViewById<ImageView>(Resource.Id.iconImageView);
            _titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            _lineSeparatorView = view.FindViewById<Android.Views.View>(Resource.Id.lineSeparatorView);
            _chevronImageView = view.FindViewById<ImageView>(Resource.Id.chevronImageView);
            Click += IconTitleCardClick;
        }

        public ICommand TapCommand { get; set; }

        /// <summary>
        /// The sender is this card, because the handler is attached to the card's own Click, and it
        /// becomes the command parameter. A null TapCommand means taps are ignored.
        /// </summary>
        private void IconTitleCardClick(object sender, EventArgs e)
        {
            TapCommand?.Execute(sender);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            // Attributes missing from XML fall back to the defaults given below: icon resource 0,
            // a visible separator, BlackPen for the icon, chevron and title colors, and a hidden
            // chevron.
            var styledAttrs = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.IconTitleCard, 0, 0);
            var iconResourceId = styledAttrs.GetResourceId(Resource.Styleable.IconTitleCard_android_icon, 0);
            _titleIconImageView.SetImageResource(iconResourceId);
            var title = styledAttrs.GetString(Resource.Styleable.IconTitleCard_android_title);
            _titleTextView.Text = title;
            var lineWasVisible = styledAttrs.GetBoolean(Resource.Styleable.IconTitleCard_android_lineSeparatorIsVisible, true);
            LineSeparatorIsVisible = lineWasVisible;
            var imageColor = styledAttrs.GetColor(Resource.Styleable.IconTitleCard_android_iconColor, context.Resources.GetColor(Resource.Color.BlackPen));
            _titleIconImageView.SetColorFilter(imageColor);
            // The chevron shares the icon tint, so one attribute colors both glyphs.
            _chevronImageView.SetColorFilter(imageColor);
            var titleColor = styledAttrs.GetColor(Resource.Styleable.IconTitleCard_android_titleTextColor, context.Resources.GetColor(Resource.Color.BlackPen));
            _titleTextView.SetTextColor(titleColor);
            var chevronIsVisible = styledAttrs.GetBoolean(Resource.Styleable.IconTitleCard_android_chevronIsVisible, false);
            // Hiding uses Invisible, so the chevron keeps its space in the layout, unlike the
            // separator.
            _chevronImageView.Visibility = chevronIsVisible ? ViewStates.Visible : ViewStates.Invisible;
        }

        public bool LineSeparatorIsVisible 
        {
            get => _lineSeparatorIsVisible; 
            set 
            { 
                _lineSeparatorIsVisible = value;
                // Gone collapses the separator's space, while the hidden chevron only becomes
                // Invisible.
                _lineSeparatorView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            } 
        }
    }
}
