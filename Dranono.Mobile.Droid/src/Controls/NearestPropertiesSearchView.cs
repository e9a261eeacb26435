/*
 * Horizontal carousel of nearby properties that can instead show a location prompt or a loading
 * shimmer. It inflates one layout holding the recycler, the prompt and the shimmer, and exposes
 * bindable properties that drive them. ItemsSource fills the recycler, ItemClick forwards to it,
 * and TapCommand runs when the location button is pressed. The two Show flags switch visibility.
 * Every list given to ItemsSource gets an extra trailing item that stands for searching more
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using Dranono.Mobile.Core.PropertySearch.ViewModels;

namespace Dranono.Mobile.Droid.Controls
{
    public class NearestPropertiesSearchView : LinearLayout
    {
        private MvxRecyclerView _propertiesRecycler;
        private FrameLayout _locationPrompt;
	    private View _shimmerView;
        private bool _showLocationPrompt;
	    private bool _showShimmer;

        public NearestPropertiesSearchView(Context context) : base(context)
        {
            Initialize(context);
        }

        public NearestPropertiesSearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public NearestPropertiesSearchView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            var layout = LayoutInflater.From(context)
                .Inflate(Resource.Layout.nearest_properties_search_view_layout,
                    this);
            
            // Clipping to the outline makes the image follow the shape of its outline instead of
            // drawing past it.
            layout.FindViewById<ImageView>(Resource.Id.location_image).ClipToOutline = true;
            layout.FindViewById<Button>(Resource.Id.locationButton).Click += ShareLocationButtonClick;

            _propertiesRecycler = layout.FindViewById<MvxRecyclerView>(Resource.Id.propertiesList);
            _locationPrompt = layout.FindViewById<FrameLayout>(Resource.Id.locationPrompt);
            // The layout is horizontal and not reversed, so items scroll sideways from the start.
            var linearLayoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false);
            _propertiesRecycler.SetLayoutManager(linearLayoutManager);
	        _shimmerView = layout.FindViewById<View>(Resource.Id.shimmer_view);
        }

        private void ShareLocationButtonClick(object sender, EventArgs e)
        {
            // The pressed button is passed as the command parameter, and nothing runs when no
            // command is bound.
            TapCommand?.Execute(sender);
        }


        /// <summary>
        /// Copies the given items into a new list and appends the search-more item, so three
        /// properties become four entries. A null input gives a list holding only that item.
        /// </summary>
        private IList<NearestPropertyItemViewModel> AddMorePropertiesItem(
            IEnumerable<NearestPropertyItemViewModel> propertyList)
        {
            IList<NearestPropertyItemViewModel> resultItems = propertyList == null
                ? new List<NearestPropertyItemViewModel>()
                : propertyList.ToList();
            var more = new NearestPropertyItemViewModel()
                {ItemName = NearestPropertyItemViewModel.SearchMorePropertiesId};
            resultItems.Add(more);
            return resultItems;
        }

        public ICommand TapCommand { get; set; }

        public IEnumerable<NearestPropertyItemViewModel> ItemsSource
        {
            // Returns what the recycler holds, which includes the appended search-more item.
            get => (IEnumerable<NearestPropertyItemViewModel>)_propertiesRecycler.ItemsSource;
            set
            {
                var propertiesListWithMoreItem = AddMorePropertiesItem(value);
                _propertiesRecycler.ItemsSource = propertiesListWithMoreItem;
            }
        }

        public ICommand ItemClick
        {
            get => _propertiesRecycler.ItemClick;
            set => _propertiesRecycler.ItemClick = value;
        }

        public bool ShowLocationPrompt
        {
            get => _showLocationPrompt;
            set
            {
                _showLocationPrompt = value;
                // The prompt and the recycler are shown one at a time, while ShowShimmer switches
                // the shimmer on its own.
                _propertiesRecycler.Visibility = value ? ViewStates.Gone : ViewStates.Visible ;
                _locationPrompt.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool ShowShimmer
		{
			get => _showShimmer;
            set
            {
                _showShimmer = value;
		        _shimmerView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
