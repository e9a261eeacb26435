/*
 * Shows the property search filter screen. It has a location field that opens the location lookup,
 * sale or letting radio buttons, and range pickers for price and bedrooms. Each picker reads its
 * option lists and current selection from the view model, and writes the chosen pair back through
 * a callback. Choosing sale or letting sets the view model's channel and reloads the price option
 * lists from the view model. The radio buttons are set from the view model's channel last, once
 * every handler and the price options exist.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.PropertySearch.Enums;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.PropertySearch
{
    [MvxFragmentPresentation(typeof(MainViewModel), 2131296570, true)]
    [Register ("dranono.droid.views.account.PropertySearchView")]
    public class PropertySearchView : BaseFragment<PropertySearchViewModel>
    {
        /// <summary>
        /// Kept so that the price option lists can be replaced when the sales channel changes.
        /// </summary>
        private RangePickerOptions _priceRangeOptions;
        /// <summary>
        /// Both buttons are kept so that UpdateRadioChannelGroup can set them from the view model.
        /// </summary>
        private RadioButton _forSale;
        private RadioButton _forLet;

        protected override int FragmentId => Resource.Layout.property_search_latest;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle("Property Search");

            //Find and register to the location text
            var locationText = view.FindViewById<TextView>(Resource.Id.property_seach_location_text);
            locationText.Click += locationText_Click;

            _forSale = view.FindViewById<RadioButton>(Resource.Id.check_property_forsale);
            _forSale.CheckedChange += SalesChannelChanged;

            _forLet = view.FindViewById<RadioButton>(Resource.Id.check_property_letting);
            _forLet.CheckedChange += LetChannelChanged;

            // The selected values are supplied as lambdas, so each read gets the view model's
            // selection at that moment rather than the value at creation.
            _priceRangeOptions = new RangePickerOptions
            {
                Title = "Price range",
                MinValues = ViewModel.MinPriceSteps,
                GetSelectedMinValue = () => ViewModel.SelectedMinPriceStep,
                MaxValues = ViewModel.MaxPriceSteps,
                GetSelectedMaxValue = () => ViewModel.SelectedMaxPriceStep,
                ValuesUpdated = PriceValuesWereUpdated,
                DontAllowEqualValues = true
            };

            var priceRangeTextView = view.FindViewById<TextView>(Resource.Id.tex_from);
            priceRangeTextView.AddRangePickerDialog(Activity, _priceRangeOptions);

            // Unlike the price picker, the bedroom picker does not set DontAllowEqualValues.
            var bedroomsRangeOption = new RangePickerOptions
            {
                Title = "Bedroom range",
                MinValues = ViewModel.LowerBedroomsCollection,
                GetSelectedMinValue = () => ViewModel.LowerSelectedBedrooms,
                MaxValues = ViewModel.HigherBedroomsCollection,
                GetSelectedMaxValue = () => ViewModel.HigherSelectedBedrooms,
                ValuesUpdated = BedroomValuesWereUpdated
            };

            var bedroomsRangeTextView = view.FindViewById<TextView>(Resource.Id.text_range);
            bedroomsRangeTextView.AddRangePickerDialog(Activity, bedroomsRangeOption);

            // This call comes last because setting Checked raises CheckedChange, whose handlers
            // call UpdatePriceRangeOptions; by this point _priceRangeOptions has been built.
            UpdateRadioChannelGroup();

            return view;
        }

        private void UpdateRadioChannelGroup()
        {
            // Any channel value other than these two leaves both buttons as they are.
            switch (ViewModel.SalesChannel)
            {
                case PropertySearchType.ForSale:
                    _forSale.Checked = true;
                    _forLet.Checked = false;
                    break;
                case PropertySearchType.Letting:
                    _forLet.Checked = true;
                    _forSale.Checked = false;
                    break;
            }
        }

        void locationText_Click(object sender, EventArgs e)
        {
            ViewModel.LocationLookupCommand.Execute();
        }

        private void PriceValuesWereUpdated(IntegerValuePair minValue, IntegerValuePair maxValue)
        {
            ViewModel.SelectedMinPriceStep = minValue;
            ViewModel.SelectedMaxPriceStep = maxValue;
        }

        void BedroomValuesWereUpdated(IntegerValuePair minValue, IntegerValuePair maxValue)
        {
            ViewModel.LowerSelectedBedrooms = minValue;
            ViewModel.HigherSelectedBedrooms = maxValue;
        }

        void SalesChannelChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var radioBtn = sender as RadioButton;
            // CheckedChange also fires when a button is unchecked, so only the button that became
            // checked updates the view model.
            if (radioBtn != null && radioBtn.Checked)   
            {
                ViewModel.SalesChannel = PropertySearchType.ForSale;
                UpdatePriceRangeOptions();
            }
        }

        void LetChannelChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var radioBtn = sender as RadioButton;
            if (radioBtn != null && radioBtn.Checked)
            {
                ViewModel.SalesChannel = PropertySearchType.Letting;
                UpdatePriceRangeOptions();
            }
        }

        void UpdatePriceRangeOptions()
        {
            // Skips the update if a channel change arrives before the price options have been
            // built.
            if (_priceRangeOptions != null)
            {
                // The price steps are read again after SalesChannel is set, so the picker gets
                // whatever lists the view model returns for the new channel.
                _priceRangeOptions.MaxValues = ViewModel.MaxPriceSteps;
                _priceRangeOptions.MinValues = ViewModel.MinPriceSteps;
            }
        }
        
        public override void OnResume()
        {
            base.OnResume();
            // The action bar is shown only when the view model asks for it; otherwise it is left
            // as it is.
            if (ViewModel.ShowActionBar)
            {
                ShowActionBar();    
            }
        }
    }
}
