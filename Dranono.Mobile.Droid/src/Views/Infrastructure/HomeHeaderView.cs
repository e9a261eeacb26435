/*
 * Inflates the home header layout into this LinearLayout and makes its recommended list scroll
 * horizontally, with every constructor running the same setup.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;

namespace Dranono.Mobile.Droid.Views.Infrastructure
{
    public class HomeHeaderView : LinearLayout
    {
        public HomeHeaderView(Context context) : base(context)
        {
            Initialize();
        }

        public HomeHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public HomeHeaderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Shared by all three constructors, so the header is configured whether built in code or
        /// inflated from XML.
        /// </summary>
        void Initialize()
        {
            // Passing this as the root attaches the layout's views as children, so the lookup
            // below finds them.
            var view = Inflate(Context, Resource.Layout.view_home_header, this);

            var mRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.RecommendedRecyclerView);

            // Horizontal and not reversed, so items run left to right.
            var mRvAddonsLayoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false);
            mRecyclerView.SetLayoutManager(mRvAddonsLayoutManager);
        }
    }
}
