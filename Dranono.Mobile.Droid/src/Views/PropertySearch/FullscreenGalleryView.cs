/*
 * Shows the view model's images as a fullscreen swipeable pager, with a title and an "n of total"
 * counter that follow the current page. OnCreateView inflates the bound layout into the shared
 * view field, subscribes to view model changes and requests portrait. OnStart builds the pager
 * when images already exist, and a later change to Images builds it again. Scroll state changes
 * refresh the counter, and OnDestroyView removes the view model subscription.
 */
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using AndroidX.ViewPager.Widget;
using Android.Content.PM;
using Android.Graphics;

namespace Dranono.Mobile.Droid.Views.PropertySearch
{
    [MvxDialogFragmentPresentation]
    [Register("dranono.droid.views.PropertySearch.FullscreenGallery")]
    public class FullscreenGalleryView : MvxDialogFragment<FullscreenGalleryViewModel>
    {
        /// <summary>
        /// The inflated layout root is set in OnCreateView, and every view lookup below goes
        /// through it, so those methods need OnCreateView to have run first.
        /// </summary>
        private View view;

        public override int Theme
        {
            get { return Resource.Style.ReverseRoundedDialog; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            ShowsDialog = true;
            // The window animations use the same style that Theme returns.
            Dialog.Window.SetWindowAnimations(Resource.Style.ReverseRoundedDialog);

            //load the view using the view binding
            view = this.BindingInflate(Resource.Layout.fullscreengallery, null);

            // This subscription is removed in OnDestroyView.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            // The gallery is locked to portrait while open, and portrait is set again when it
            // closes.
            Activity.RequestedOrientation = ScreenOrientation.Portrait;

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            // An empty or null list leaves the pager without an adapter until Images changes.
            if (ViewModel?.Images != null && ViewModel.Images.Count > 0)
            {
                SetupViewPager();
                SetImageCounterText();
            }
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Images rebuilds the pager; other property changes are ignored.
            if (e.PropertyName.Equals(nameof(ViewModel.Images), System.StringComparison.Ordinal))
            {
                SetupViewPager();
                SetImageCounterText();
            }
        }

        void SetupViewPager()
        {
            // These literal ids must match the generated resources for the fullscreen gallery
            // layout; they are not regenerated if the layout changes.
            var viewPager = view.FindViewById<ViewPager>(2131297533);
            viewPager.Adapter = new PropertyPagerAdapter(view.Context, ViewModel.Images, Color.Black, null);
            // The counter refreshes on every scroll state change (dragging, settling, idle), not
            // only when a page is selected.
            viewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            Activity.RequestedOrientation = ScreenOrientation.Portrait;
        }

        void ViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            SetImageCounterText();
        }

        /// <summary>
        /// The title and counter both follow the pager's current item, which starts from zero.
        /// </summary>
        void SetImageCounterText()
        {
            var viewPager = view.FindViewById<ViewPager>(2131297533);
            var imageCounter = view.FindViewById<TextView>(2131296843);
            var galleryImagesTitle = view.FindViewById<TextView>(Resource.Id.gallery_title);

            // CurrentItem is zero-based, so with five images and the third page showing, items is
            // 2 and the counter reads "3 of 5".
            var items = viewPager.CurrentItem;

            // In the empty case the counter shows "0 of 0" and the title keeps its previous text.
            if (ViewModel.Images == null || ViewModel.Images.Count == 0)
            {
                imageCounter.Text = "0 of 0";
                return;
            }

            galleryImagesTitle.Text = ViewModel.Images[items].Title;
            imageCounter.Text = $"{items + 1} of {ViewModel.Images.Count}";
            imageCounter.Visibility = ViewStates.Visible;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Unsubscribing stops the view model from calling into a view that no longer exists.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

    }
}
