/*
 * Row of five star images that shows an integer rating and, when allowed, lets the user set it by
 * tapping a star. When XML attributes are given, construction reads the allowUpdate attribute; it
 * then builds the stars and paints them for the current rating. Setting Rating repaints every star
 * and raises RatingChanged, which is how a tap reports the new value outward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;

namespace Dranono.Mobile.Droid.Controls
{
    public class StarRatingView : LinearLayout
    {
        private const int StarCount = 5;
        private int _rating;
        private readonly List<ImageView> _starImages = new List<ImageView>();

        public event EventHandler RatingChanged;

        public StarRatingView(Context context) : base(context)
        {
            Initialize();
        }

        public StarRatingView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Attributes are read before the stars are built. The context-only constructor skips
            // this step, so AllowUpdate stays false there.
            ApplyStyledAttributes(context, attrs);

            Initialize();
        }

        public StarRatingView(Context context, IAttributeSet attrs, int resId) : base(context, attrs, resId)
        {
            ApplyStyledAttributes(context, attrs);

            Initialize();
        }

        /// <summary>
        /// Any value is accepted: 0 or less fills no star, and 5 or more fills all five.
        /// RatingChanged fires even when the value is unchanged.
        /// </summary>
        public int Rating
        {
            get => _rating;
            set
            {
                _rating = value;

                UpdateStars();

                RatingChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Rating)));
            }
        }

        public bool AllowUpdate { get; set; }

        private void Initialize()
        {
            AddStars();
            UpdateStars();
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            if (context == null || null == attrs) return;

            var a = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.StarRatingView, 0, 0);

            // A missing attribute defaults to true, so views declared in XML accept taps unless
            // told otherwise.
            AllowUpdate = a.GetBoolean(Resource.Styleable.StarRatingView_allowUpdate, true);
        }

        private void AddStars()
        {
            Orientation = Orientation.Horizontal;
            // Clearing first keeps the child views and _starImages in step, with both holding five
            // entries after the loop.
            ClearStars();

            for (var i = 0; i < StarCount; i++)
            {
                AddStar();
            }
        }

        private void AddStar()
        {
            var imageView = new ImageView(Context);
            var layoutParams = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.MatchParent);
            imageView.LayoutParameters = layoutParams;
            imageView.SetImageResource(Resource.Drawable.ic_star_border);
            imageView.SetScaleType(ImageView.ScaleType.FitCenter);
            imageView.SetAdjustViewBounds(true);
            imageView.SetColorFilter(new Color(ContextCompat.GetColor(
                Context,
                Resource.Color.purple_grey_lighter)));
            _starImages.Add(imageView);
            AddView(imageView);
        }

        private void ClearStars()
        {
            RemoveAllViews();
            _starImages.Clear();
        }

        private void UpdateStars()
        {
            for (var i = 0; i < StarCount; i++)
            {
                var starImage = _starImages[i];

                // Stars whose index is below the rating are filled, so a rating of 3 fills indexes
                // 0, 1 and 2 and leaves 3 and 4 as borders.
                if (i < Rating)
                {
                    starImage.SetImageResource(Resource.Drawable.ic_star_rate_filled);
                    starImage.SetColorFilter(new Color(ContextCompat.GetColor(
                        Context,
                        Resource.Color.purple_primary)));
                }
                else
                {
                    starImage.SetImageResource(Resource.Drawable.ic_star_border);
                    starImage.SetColorFilter(new Color(ContextCompat.GetColor(
                        Context,
                        Resource.Color.purple_grey_lighter)));
                }

                // Removing the handler before adding it keeps a single click handler per star,
                // however often the stars are repainted.
                starImage.Click -= ImageView_Click;
                starImage.Click += ImageView_Click;
            }
        }

        private void ImageView_Click(object sender, EventArgs e)
        {
            if (!AllowUpdate) return;
            if (sender is not ImageView imageView) return;

            var index = _starImages.IndexOf(imageView);
            if (index < 0) return;

            // Star positions are zero-based, so tapping the third star (index 2) sets a rating of
            // 3.
            Rating = index + 1;
        }
    }
}
