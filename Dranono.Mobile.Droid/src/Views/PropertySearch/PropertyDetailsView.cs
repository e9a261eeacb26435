/*
 * Shows a property's details with a swipeable image gallery, an "n of m" image counter and a share
 * menu item. The gallery is rebuilt when the view model raises a change for Images and when the
 * fragment starts with images present. It is also rebuilt when the view is re-created while a
 * pager from an earlier view already exists. The counter remembers the last index it read from the
 * pager, and on re-creation it shows that index once in place of the pager's current item.
 * PropertyPagerAdapter turns each image URL into an ImageView, and a tap on any image runs the
 * fullscreen gallery command.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using Java.Lang;
using System.Collections.Generic;
using FFImageLoading;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using System.Windows.Input;
using AndroidX.Core.Content;
using Xamarin.Essentials;

namespace Dranono.Mobile.Droid.Views.PropertySearch
{
    [MvxFragmentPresentation(typeof(MainViewModel), 2131296570, true)]
    [Register("dranono.droid.views.propertysearch.PropertyDetailsView")]
    public class PropertyDetailsView : BaseFragment<PropertyDetailsViewModel>
    {
        /// <summary>
        /// Kept from OnCreateView so that later callbacks can find the pager and the counter inside
        /// it.
        /// </summary>
        private View view;
        private ViewPager viewPager;

        /// <summary>
        /// The last index read from the pager; it is shown once after the view is re-created.
        /// </summary>
        private int imageItemOnleave;
        /// <summary>
        /// True only between a view re-creation and the next counter update, which clears it.
        /// </summary>
        private bool returningToPage;

        protected override int FragmentId => Resource.Layout.property_details;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Details");

            HasOptionsMenu = true;
            _toolbar.InflateMenu(Resource.Menu.property_details_menu);

            ViewModel.PropertyChanged += ViewModel_PropertyChanged; 

            // viewPager is null on first creation. A non-null value means this instance already
            // built a gallery for an earlier view, so the saved index is shown.
            if (viewPager != null)
            {
                returningToPage = true;
                SetupViewPager();
                SetImageCounterText();
            }

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            // Images may still be null or empty here; images that arrive later are handled by the
            // PropertyChanged handler.
            if (ViewModel?.Images != null && ViewModel.Images.Count > 0)
            {
                SetupViewPager();
                SetImageCounterText();
            }
        }

        protected override int[] GetViewIdsForMasking()
        {
            // When the user is the property owner, only the vendor container is returned;
            // otherwise the base list is used.
            return !ViewModel.IsNotPropertyOwner ? new[] { Resource.Id.vendor_container } : base.GetViewIdsForMasking();
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ViewModel.Images), System.StringComparison.Ordinal))
            {
                SetupViewPager();
                SetImageCounterText();
            }
        }

        void SetupViewPager()
        {
            viewPager = view.FindViewById<ViewPager>(Resource.Id.detail_gallery);
            viewPager.Adapter = new PropertyPagerAdapter(view.Context, ViewModel.Images, Color.White, ViewModel.ShowFullscreenGalleryCommand) ;
            // Every scroll state change, such as dragging, settling or becoming idle, re-reads the
            // pager's current item into the counter.
            viewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;
        }

        void ViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            SetImageCounterText();
        }

        void SetImageCounterText()
        {
            viewPager = view.FindViewById<ViewPager>(Resource.Id.detail_gallery);
            var imageCounter = view.FindViewById<TextView>(Resource.Id.gallery_counter);

            int items;

            // Example: leaving the view while on the third image stores 2, so on return the
            // counter shows "3 of n" once. After that, updates read the pager again.
            if (returningToPage)
            {
                items = imageItemOnleave;
                returningToPage = false;
            }
            else
            {
                items = viewPager.CurrentItem;
                imageItemOnleave = viewPager.CurrentItem;
            }

            // With no image list the counter reads "0 of 0", and its visibility is left unchanged.
            if (ViewModel.Images == null)
            {
                imageCounter.Text = "0 of 0";
                return;
            }

            // CurrentItem is zero-based, hence the + 1: index 0 of 4 images shows "1 of 4".
            imageCounter.Text = $"{items + 1} of {ViewModel.Images.Count}";
            imageCounter.Visibility = ViewStates.Visible;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.property_details_menu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menu_gallery_share)
            {
                ViewModel.ShareCommand.Execute();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // This pairs with the subscription in OnCreateView, so a re-created view does not
            // leave an earlier handler attached.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }
    }

    /// <summary>
    /// Adapts the gallery images for a ViewPager by creating one ImageView per page, and it uses
    /// that ImageView itself as the page key.
    /// </summary>
    public class PropertyPagerAdapter : PagerAdapter
    {
        private readonly Context context;
        private readonly List<IGalleryImage> galleryImages;
        private readonly ICommand _tapCommand;
        private readonly Color _backgroundcolor;

        /// <summary>
        /// topCommand is stored as the tap command; when it is null, no click handler is attached
        /// to the pages.
        /// </summary>
        public PropertyPagerAdapter(Context context, List<IGalleryImage> galleryImages, Color backgroundColor, ICommand topCommand)
        {
            this.context = context;
            this.galleryImages = galleryImages;
            _backgroundcolor = backgroundColor;
            _tapCommand = topCommand;
        }

        public override int Count
        {
            get
            {
                // A null list is treated as empty.
                if (galleryImages == null) return 0;
                return galleryImages.Count;
            }
        }

        public override bool IsViewFromObject(View view, Object @object)
        {
            // InstantiateItem returns the ImageView itself, so comparing by identity matches a
            // page to its key.
            return view == @object;
        }

        public override Object InstantiateItem(ViewGroup container, int position)
        {
            var imageView = new ImageView(context);

            imageView.SetBackgroundColor(_backgroundcolor);
            // With a null or empty list no URL is loaded, and the page shows only its background
            // colour.
            if (galleryImages?.Count > 0)
            {
                ImageService.Instance.LoadUrl(galleryImages[position].Url).Into(imageView);
            }

            // The container is cast to ViewPager, and the pager is given the same background
            // colour as each page.
            container.JavaCast<ViewPager>().SetBackgroundColor(_backgroundcolor);
            container.JavaCast<ViewPager>().AddView(imageView);
            if (_tapCommand != null)
                imageView.Click += ImageView_Click;
            return imageView;
        }

        void ImageView_Click(object sender, System.EventArgs e)
        {
            // The command is called with a null parameter and only when CanExecute allows it, so a
            // disabled command ignores taps.
            if (_tapCommand != null && _tapCommand.CanExecute(null))
                _tapCommand.Execute(null);
        }

        public override void DestroyItem(ViewGroup container, int position, Object @object)
        {
            // Removes the page view that InstantiateItem returned as the key.
            container.JavaCast<ViewPager>().RemoveView(@object as View);
        }
    }
}
