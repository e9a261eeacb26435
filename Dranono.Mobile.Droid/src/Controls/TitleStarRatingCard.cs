/*
 * Shows a title above a row of five star images that display a rating as filled and unfilled
 * stars. Initialize inflates the layout, collects the stars in order into a list and draws them.
 * The attribute constructor then applies the title, the title style and the star size from XML;
 * the context-only constructor skips attributes. Setting RatingCounter redraws the stars.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System.Collections.Generic;
using Android.Util;

namespace Dranono.Mobile.Droid.Controls
{
    public class TitleStarRatingCard : LinearLayout
    {
        private TextView _titleTextView;

        private ImageView _starimgImageView1;
        private ImageView _starimgImageView2;
        private ImageView _starimgImageView3;
        private ImageView _starimgImageView4;
        private ImageView _starimgImageView5;

        private int _starCounter;

        /// <summary>
        /// Holds the five stars in display order, so index i is star i + 1. UpdateStars relies on
        /// the list having exactly five entries.
        /// </summary>
        private readonly List<ImageView> _starImages = new List<ImageView>();

        public TitleStarRatingCard(Context context) : base(context)
        {
            Initialize();
        }

        public TitleStarRatingCard(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            // Must run after Initialize, because it writes to the title view and resizes the stars
            // that Initialize found.
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.struct_rating_card, this);

            _titleTextView = view.FindViewById<TextView>(Resource.Id.textview_title);

            _starimgImageView1 = view.FindViewById<ImageView>(Resource.Id.imgview_star1);
            _starimgImageView2 = view.FindViewById<ImageView>(Resource.Id.imgview_star2);
            _starimgImageView3 = view.FindViewById<ImageView>(Resource.Id.imgview_star3);
            _starimgImageView4 = view.FindViewById<ImageView>(Resource.Id.imgview_star4);
            _starimgImageView5 = view.FindViewById<ImageView>(Resource.Id.imgview_star5);

            _starImages.Add(_starimgImageView1);
            _starImages.Add(_starimgImageView2);
            _starImages.Add(_starimgImageView3);
            _starImages.Add(_starimgImageView4);
            _starImages.Add(_starimgImageView5);

            UpdateStars();
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            if (context != null && attrs != null)
            {
                var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.TitleStarRatingCard, 0, 0);

                var sTitle = typedArray.GetString(Resource.Styleable.TitleStarRatingCard_title);
                _titleTextView.Text = sTitle;

                // A missing text appearance yields -1 and leaves the layout's own title style.
                var resId = typedArray.GetResourceId(Resource.Styleable.TitleStarRatingCard_titleTextAppearance, -1);
                if (resId > 0)
                {
                    _titleTextView.SetTextAppearance(resId);
                }

                // The size is in dp with a default of 24. Only a positive value other than 24
                // resizes the stars; 24, zero and negatives keep the layout's sizes.
                var starSize = typedArray.GetInteger(Resource.Styleable.TitleStarRatingCard_imageSize, 24);
                if (starSize != 24 && starSize > 0)
                {
                    for (int i = 0; i < _starImages.Count; i++)
                    {
                        UpdateStarSize(_starImages[i], starSize);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the layout params from inflation and sets width and height to the same pixel
        /// size. For example, 32 dp at density 2.0 becomes 64 pixels.
        /// </summary>
        private void UpdateStarSize(ImageView star, int size)
        {
            var layoutParams = star.LayoutParameters;
            layoutParams.Height = (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, size, Resources.DisplayMetrics));
            layoutParams.Width = (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, size, Resources.DisplayMetrics));
            star.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Fills the first RatingCounter stars in purple and shows the unfilled image for the rest.
        /// A counter of 3 fills stars one to three and leaves four and five empty. Zero or a
        /// negative value fills none, and anything above 5 fills all.
        /// </summary>
        private void UpdateStars()
        {
            for (var i = 0; i < 5; i++)
            {
                var star = _starImages[i];

                if (i < RatingCounter)
                {
                    star.SetImageResource(Resource.Drawable.ic_rate_star);
                    star.SetColorFilter(new Color(ContextCompat.GetColor(Context, Resource.Color.purple)));
                    // Each star's id is replaced by one of two shared ids that mark its state.
                    // Once drawn, the original per-star ids no longer identify the stars.
                    star.Id = Resource.Id.imgview_starFilled;
                }
                else
                {
                    star.SetImageResource(Resource.Drawable.ic_rate_star_unfilled);
                    star.SetColorFilter(new Color(ContextCompat.GetColor(Context, Resource.Color.app_bg_custom)));
                    star.Id = Resource.Id.imgview_starUnfilled;
                }
            }
        }

        public string Title
        {
            set
            {
                _titleTextView.Text = value;
                // This redraw leaves the rating unchanged and repeats the current star state.
                UpdateStars();
            }
            get
            {
                return _titleTextView.Text;
            }
        }

        public int RatingCounter
        {
            set
            {
                _starCounter = value;
                UpdateStars();
            }
            get
            {
                return _starCounter;
            }
        }
    }
}
