/*
 * Provides the fragments of the price-change flow, each presented in MainViewModel's content frame
 * and added to the back stack. Each names its layout through FragmentId, calls the base
 * OnCreateView and then sets a fixed title on the result. The three part views look up the shared
 * pageProgressBar after the base view exists and mark their step out of three. Part 2 also loads a
 * tinted information icon. The cancel, existing-request and unable-to-submit screens only set
 * their titles.
 */
using Android.Views;
using FFImageLoading;
using Dranono.Mobile.Core.Property.ViewModels.PriceChange;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Property
{
    /// <summary>
    /// First step: the progress bar shows step 1 of 3, looked up after the base call because
    /// FindViewById needs the inflated layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.Property.PriceChange.PriceChangePart1")]
    public class PropertyPriceChangePart1View : BaseFragment<PropertyPriceChangePart1ViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_property_price_change_part_1;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Price change");
            
            var progressBar = view.FindViewById<PurpleProgressBarView>(Resource.Id.pageProgressBar);
            progressBar.SetProgressBarState(1, 3);

            return view;
        }
    }

    /// <summary>
    /// Second step at 2 of 3, which also tints the information icon next to its before-you-start
    /// link.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.Property.PriceChange.PriceChangePart2")]
    public class PropertyPriceChangePart2View : BaseFragment<PropertyPriceChangePart2ViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_property_price_change_part_2;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Price change");
            var progressBar = view.FindViewById<PurpleProgressBarView>(Resource.Id.pageProgressBar);
            progressBar.SetProgressBarState(2, 3);

            var imageView = view.FindViewById<Android.Widget.ImageView>(Resource.Id.viewBeforeYouStartLink_Icon);
            // The tint colour is a colour resource read as a hex string and applied as a solid
            // colour.
            var tintTransformation = new FFImageLoading.Transformations.TintTransformation()
            {
                HexColor = Resources.GetString(Resource.Color.OD_PurpleLogoColor),
                EnableSolidColor = true
            };

            // Loads the Information image from compiled resources, applies the tint and puts it
            // into the icon view. FFImageLoading queues the load, so the icon can appear after the
            // view is returned.
            ImageService.Instance.LoadCompiledResource("Images/Information")
            .Transform(tintTransformation)
            .Into(imageView);

            return view;
        }
    }

    /// <summary>
    /// Final step at 3 of 3.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.Property.PriceChange.PriceChangePart3")]
    public class PropertyPriceChangePart3View:BaseFragment<PropertyPriceChangePart3ViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_property_price_change_part_3;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Price change");
            var progressBar = view.FindViewById<PurpleProgressBarView>(Resource.Id.pageProgressBar);
            progressBar.SetProgressBarState(3,3);

            return view;
        }
    }

    /// <summary>
    /// Screen for cancelling a request; it sets only its title and has no progress bar.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.Property.PriceChange.CancelPriceChangeRequest")]
    public class CancelPropertyPriceChangeRequestView : BaseFragment<CancelPropertyPriceChangeRequestViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_cancel_property_price_change;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Cancel request");

            return view;
        }
    }

    /// <summary>
    /// Shows an already existing request under its own title.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.Property.PriceChange.ExistingPriceChangeRequest")]
    public class ExistingPropertyPriceChangeView : BaseFragment<ExistingPropertyPriceChangeViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_existingpropertypricechange;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Price change request");

            return view;
        }
    }

    /// <summary>
    /// Shown when a request cannot be submitted; it keeps the flow's "Price change" title.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.Property.PriceChange.UnableToSubmitPriceChangeRequest")]
    public class UnableToSubmitPriceChangeRequestView : BaseFragment<UnableToSubmitPriceChangeRequestViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_unabletosubmitpricechange;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Price change");

            return view;
        }
    }


}
