/*
 * Fetches a valuation report by ValuationId during Initialize, maps it to a ValuationReportModel
 * and fills the bindable titles, address, similar-property text and feature lists from it. It then
 * builds a static map image URL from the formatted address. The wording depends on whether the
 * report is for letting or for sale. The commands open the instruct-us web view, the phone dialer,
 * a chat with the expert or the what's-next page, and each one tracks an event. PropertyId is read
 * only when building the instruct-us URL.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Services.BookVal.Models.Extensions;
using Dranono.Mobile.Services.BookVal.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Google.Services.Interfaces;
using Dranono.Mobile.Services.Valuations.Enums;
using Dranono.Mobile.Services.Valuations.Models.Domain;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Valuations.ViewModels
{
    public class ValuationReportViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// System-defined features beyond this many are listed as text bullets instead of icons.
        /// </summary>
        private const int FeatureIconLimit = 9;

        /// <summary>
        /// Passed to the static map service as the marker pin image.
        /// </summary>
        private const string MapMarkerPinUrl =
            "https://assets.example/web-images/mobile_app/valuation/purple_pin.png";

        private readonly IValuationService _valuationService;
        private readonly IGoogleMapsStaticService _googleMapsStaticService;
        private string _propertyLocationImageUrl;

        /// <summary>
        /// SetupFeatures clears and refills these instances in place rather than replacing them.
        /// </summary>
        private ObservableCollection<FeatureItemViewModel> _featureIcons = new ObservableCollection<FeatureItemViewModel>();
        private ObservableCollection<string> _featureBullets = new ObservableCollection<string>();
        /// <summary>
        /// Used by LoadValuationReport to pick the report to fetch.
        /// </summary>
        public int ValuationId { get; set; }
        public int PropertyId { get; set; }
        
        private ValuationReportModel _valuationReport;
        public ValuationReportModel ValuationReport
        {
            get => _valuationReport;
            set => RaiseAndUpdate(ref _valuationReport, value);
        }
        
        private decimal recommendedAskingPrice;
        public decimal RecommendedAskingPrice
        {
            get => recommendedAskingPrice;
            set => RaiseAndUpdate(ref recommendedAskingPrice, value);
        }
        
        private string _askingPriceTitle;
        public string AskingPriceTitle
        {
            get => _askingPriceTitle;
            set => RaiseAndUpdate(ref _askingPriceTitle, value);
        }

        private string _priceRangeTitle;
        public string PriceRangeTitle
        {
            get => _priceRangeTitle;
            set => RaiseAndUpdate(ref _priceRangeTitle, value);
        }

        /// <summary>
        /// Set to true only when at least one comparable property is in the let-agreed or sold-STC
        /// state that matches the report type.
        /// </summary>
        private bool _hasSimilarSoldProperties;
        public bool HasSimilarSoldProperties
        {
            get => _hasSimilarSoldProperties;
            set => RaiseAndUpdate(ref _hasSimilarSoldProperties, value);
        }

        private string _similarSoldPropertiesTitle;
        public string SimilarSoldPropertiesTitle
        {
            get => _similarSoldPropertiesTitle;
            set => RaiseAndUpdate(ref _similarSoldPropertiesTitle, value);
        }
        
        private string _similarSoldPropertiesText;
        public string SimilarSoldPropertiesText
        {
            get => _similarSoldPropertiesText;
            set => RaiseAndUpdate(ref _similarSoldPropertiesText, value);
        }

        private string _address;
        public string Address
        {
            get => _address;
            set => RaiseAndUpdate(ref _address, value);
        }

        /// <summary>
        /// Stays empty when the report has no formatted address.
        /// </summary>
        public string PropertyLocationImageUrl
        {
            get => _propertyLocationImageUrl;
            set => RaiseAndUpdate(ref _propertyLocationImageUrl, value);
        }
        
        public ObservableCollection<FeatureItemViewModel> FeatureIcons
        {
            get => _featureIcons;
            set => RaiseAndUpdate(ref _featureIcons, value);
        }

        public ObservableCollection<string> FeatureBullets
        {
            get => _featureBullets;
            set => RaiseAndUpdate(ref _featureBullets, value);
        }

        private bool _isInstructAvailable;
        public bool IsInstructAvailable
        {
            get => _isInstructAvailable;
            set => RaiseAndUpdate(ref _isInstructAvailable, value);
        }

        /// <summary>
        /// Each read of these command properties builds a new command object around the private
        /// handler.
        /// </summary>
        public IMvxAsyncCommand InstructUsNowCommand =>
            new MvxAsyncCommand(NavigateToInstruct);

        public IMvxCommand CallLpeCommand =>
            new MvxCommand(CallLpe);
        
        public IMvxCommand MessageLpeCommand =>
            new MvxAsyncCommand(MessageLpe);

        public IMvxAsyncCommand NavigateToWhatsNextCommand => 
            new MvxAsyncCommand(NavigateToWhatsNext);

        private string _similarPropertiesTitle;
        public string SimilarPropertiesTitle
        {
            get => _similarPropertiesTitle;
            set => RaiseAndUpdate(ref _similarPropertiesTitle, value);
        }

        private string _demandBuyersTitle;
        public string DemandBuyersTitle
        {
            get => _demandBuyersTitle;
            set => RaiseAndUpdate(ref _demandBuyersTitle, value);
        }

        /// <summary>
        /// Set at the end of SetupFeatures from the report's location count.
        /// </summary>
        private bool _showLocationFeatures;
        public bool ShowLocationFeatures
        {
            get => _showLocationFeatures;
            set => RaiseAndUpdate(ref _showLocationFeatures, value);
        }
        
        /// <summary>
        /// True only when SetupFeatures produced at least one bullet, whether an overflow system
        /// feature or a custom one.
        /// </summary>
        private bool _showAllPropertyFeatures;
        public bool ShowAllPropertyFeatures
        {
            get => _showAllPropertyFeatures;
            set => RaiseAndUpdate(ref _showAllPropertyFeatures, value);
        }

        public ValuationReportViewModel(IValuationService valuationService,
            IGoogleMapsStaticService googleMapsStaticService)
        {
            _valuationService = valuationService;
            _googleMapsStaticService = googleMapsStaticService;
            PageTitle = "Valuation Report";
        }

        /// <summary>
        /// The result of the load is not checked. The map image is built only when a report was
        /// mapped, using the screen width from AppGlobals.ScreenSize.
        /// </summary>
        public override async Task Initialize()
        {
            _eventTrackerService
                .TrackEvent("ViewedValuationReport");

            await LoadValuationReport();

            var screensize = AppGlobals.ScreenSize;

            if (ValuationReport != null)
            {
                PropertyLocationImageUrl = GenerateImageUrl(ValuationReport.FormattedAddress, screensize.Width);
            }
        }

        /// <summary>
        /// Returns false when the response is missing or failed, or when anything throws. It
        /// returns true otherwise, including when mapping yields null, in which case the titles and
        /// features are left as they were.
        /// </summary>
        private async Task<bool> LoadValuationReport()
        {
            try
            {
                var valuationResponse = await _valuationService.GetValuationReport(ValuationId);

                // Because && binds tighter than ||, this branch runs when the response is null, or
                // when it has no content and also an unsuccessful status.
                if (valuationResponse == null || valuationResponse.Content == null && !valuationResponse.IsSuccessStatusCode)
                {
                    // Only a non-null Error is reported; a failure without one returns false
                    // silently.
                    var ex = valuationResponse?.Error;

                    if (ex != null)
                    {
                        _eventTrackerService
                            .TrackException(
                                ex, 
                                EventAreaTypes.Api, 
                                $"{nameof(ValuationReportViewModel)}.{nameof(LoadValuationReport)}",
                                "Response",
                                AppGlobals.ToDictionary(true)
                                );
                    }

                    return false;
                }
                
                ValuationReport = valuationResponse.Content.MapToValuationReport();

                if (ValuationReport == null)
                    return true;

                // Letting reports get rental and tenant wording, and all others get sale and buyer
                // wording.
                if (ValuationReport.ForLet)
                {
                    AskingPriceTitle = "Recommended rental price:";
                    PriceRangeTitle = "Estimated rental value:";
                    SimilarSoldPropertiesTitle = "Similar property let in your area:"; 
                    SimilarPropertiesTitle = "Similar properties to let";
                    DemandBuyersTitle = "Tenants looking for properties like yours";
                }
                else
                {
                    AskingPriceTitle = "Recommended asking price:";
                    PriceRangeTitle = "Estimated value:";
                    SimilarSoldPropertiesTitle = "Similar property sold in your area:";
                    SimilarPropertiesTitle = "Similar properties for sale";
                    DemandBuyersTitle = "Buyers looking for properties like yours";
                }

                // Needs ValuationReport set first, since it reads ForLet and ComparableProperties.
                SetupSimilarSoldProperties();

                // Joins the parts with a space after Line1 and commas after Line2 and Town. For
                // example, Line1 "A", Line2 "B", Town "T" and Postcode "P" give "A B, T, P".
                Address = $"{ValuationReport.Line1} {ValuationReport.Line2}, {ValuationReport.Town}, {ValuationReport.Postcode}";

                SetupFeatures();
                
                IsInstructAvailable = ValuationReport.IsInstructAvailable;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the service call, the mapping or the setup steps ends up
                // here. Properties assigned before the throw keep their new values.
                _eventTrackerService
                    .TrackException(
                        ex, 
                        EventAreaTypes.Api, 
                        $"{nameof(ValuationReportViewModel)}.{nameof(LoadValuationReport)}",
                        null,
                        AppGlobals.ToDictionary(true)
                        );
                return false;
            }
        }

        /// <summary>
        /// Clears the flag and text first, so a report without matches ends with empty text. Each
        /// matching comparable adds one line, formatted with the full month name, the four-digit
        /// year and the formatted price in the current culture. Every line, the last included, ends
        /// with a newline.
        /// </summary>
        private void SetupSimilarSoldProperties()
        {
            HasSimilarSoldProperties = false;
            SimilarSoldPropertiesText = string.Empty;
            
            var text = new System.Text.StringBuilder();
            
            // The market state counted as a completed deal depends on the report type: LetAgreed
            // for letting, SoldSTC otherwise.
            var marketState = ValuationReport.ForLet
                ? PropertyMarketState.LetAgreed
                : PropertyMarketState.SoldSTC;
            
            if (ValuationReport.ComparableProperties.Any(x => x.MarketState == marketState))
            {
                HasSimilarSoldProperties = true;

                foreach (var similar in ValuationReport.ComparableProperties.Where(x => x.MarketState == marketState))
                {
                    text.AppendLine(string.Format("{0:MMMM yyyy} for {1}", similar.Date, similar.FormattedPrice));
                }
            }

            SimilarSoldPropertiesText = text.ToString();
        }

        /// <summary>
        /// Returns an empty string for a null or empty address and otherwise asks the static map
        /// service for a URL.
        /// </summary>
        private string GenerateImageUrl(string propertyAddress, double screenWidth)
        {
            if (string.IsNullOrEmpty(propertyAddress))
            {
                return string.Empty;
            }

            // The image height is half the width. For example, a width of 411.4 gives 205.7, and
            // rounding produces "411x206".
            var fullScreeHeight = screenWidth / 2;

            var imageSize = $"{(int)Math.Round(screenWidth)}x{(int)Math.Round(fullScreeHeight)}";

            // The address is passed twice with a UK suffix in two spellings, together with 15, the
            // size, the site API key and the pin URL.
            return _googleMapsStaticService.GetStaticImageUrl(
                $"{propertyAddress},UK", 
                $"{propertyAddress}, UK", 
                15, 
                imageSize, 
                SiteConfig.GoogleAPIKey, 
                null, 
                MapMarkerPinUrl,
                null);
        }

        /// <summary>
        /// Matches each report feature title against the system-defined list. System matches are
        /// sorted by SortOrder, the first nine become icons and any overflow becomes bullets,
        /// followed by custom titles in report order. For example, 11 system and 2 custom features
        /// give 9 icons and 4 bullets, the 2 overflow system titles first. With 5 system features
        /// there are 5 icons, and the bullets hold only the custom titles.
        /// </summary>
        private void SetupFeatures()
        {
            _featureBullets.Clear();
            _featureIcons.Clear();

            var systemFeatures = FeatureItemViewModel.GetSystemDefinedFeatures();
            var activeFeatures = new List<FeatureItemViewModel>();

            foreach (var item in ValuationReport.Features)
            {
                AddFeatureIfActive(item, systemFeatures, activeFeatures);
            }

            // This query is lazy, so the Count, Take and Skip calls each run it again over
            // activeFeatures.
            var activeSystemFeatures = activeFeatures.Where(x => x.IsSystemDefined).OrderBy(x => x.SortOrder);
            // At exactly nine, Skip returns nothing, so the result matches the else branch.
            if (activeSystemFeatures.Count() >= FeatureIconLimit)
            { 
                foreach (var item in activeSystemFeatures.Take(FeatureIconLimit))
                {
                    FeatureIcons.Add(item);
                }

                foreach (var item in activeSystemFeatures.Skip(FeatureIconLimit))
                {
                    FeatureBullets.Add(item.Title);
                }
            }
            else
            {
                foreach (var item in activeSystemFeatures)
                {
                    FeatureIcons.Add(item);
                }
            }

            foreach (var item in activeFeatures.Where(x => x.IsSystemDefined == false))
            {
                FeatureBullets.Add(item.Title);
            }

            ShowAllPropertyFeatures = FeatureBullets.Count > 0;
            // Reads Locations.Count directly, so the report's Locations must not be null here.
            ShowLocationFeatures = ValuationReport.Locations.Count > 0;
        }

        /// <summary>
        /// Title matching uses string equality, so it is case-sensitive. A title that repeats in
        /// the report adds the same system item twice, and a title with no match becomes a custom,
        /// non-system item.
        /// </summary>
        private void AddFeatureIfActive(string featureTitle, 
            List<FeatureItemViewModel> systemFeatures, 
            List<FeatureItemViewModel> activeFeatures)
        {
            var systemFeature = systemFeatures.FirstOrDefault(x => x.Title == featureTitle);
            if (systemFeature != null)
            {
                activeFeatures.Add(systemFeature);
                return;
            }
            
            activeFeatures.Add(new FeatureItemViewModel
            {
                Title = featureTitle,
                IsSystemDefined = false
            });
        }

        private async Task NavigateToInstruct()
        {
            // Demo mode turns this command into a no-op, with no tracking and no navigation.
            if (DemoModeHelper.IsDemoModeEnabled())
                return;

            // ToLet is the localized yes word only when a report exists and is for letting; a null
            // report gives the no word.
            var customProperties = new Dictionary<string, string>
            {
                {"Area", "ValuationReport"},
                {
                    "ToLet",
                    ValuationReport?.ForLet == true ? AppResources.YesWord : AppResources.NoWord
                }
            };

            var viewModelArgument = new Dictionary<string, object>
            {
                { "PageTitle", "Instruct us"},
                { "Url", _urlProvider.WebsiteInstructUs(PropertyId) },
                { "EnableNativeLinkRedirection", true },
                { "EnforceIsWebviewParameter", true },
                { "WebViewFlowType", Dranono.Mobile.Core.WebViews.WebViewFlow.InstructUs }
            };

            // Both events are tracked before the navigation is awaited.
            _eventTrackerService.TrackEvent("InstructAfterValuation", customProperties);
            _eventTrackerService.TrackEvent("Report_InstructUs", customProperties);
            await _navigationService.Navigate<NativeWebViewModel>(viewModelArgument);
        }

        /// <summary>
        /// An exception from the dialer, or from reading ExpertPhoneNumber while no report is
        /// loaded, is tracked instead of the call event.
        /// </summary>
        private void CallLpe()
        {
            try
            {
                _deviceService.OpenPhoneDialer(ValuationReport.ExpertPhoneNumber);
                _eventTrackerService.TrackEvent("Report_Call_Lpe");
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.ExternalResource, nameof(CallLpe));
            }
        }

        /// <summary>
        /// Does nothing without a report. Otherwise it opens a chat seeded with the property and
        /// expert identity, and tracks the event only after navigation completes.
        /// </summary>
        private async Task MessageLpe()
        {
            if (ValuationReport == null)
                return;

            var viewModelArgument = new Dictionary<string, object>
            {
                { "PropertyId", ValuationReport.PropertyId },
                { "PropertyAddress",  ValuationReport.FormattedAddress},
                { "OtherPartyId", ValuationReport.ExpertId },
                { "OtherPartyName", ValuationReport.Expert }
            };
            
            await _navigationService.Navigate<ChatViewModel>(viewModelArgument);
            _eventTrackerService.TrackEvent("Report_Open_Message_Thread_With_Lpe");

        }

        /// <summary>
        /// The current report is passed as is, even when null, and the event is tracked before
        /// navigating.
        /// </summary>
        private async Task NavigateToWhatsNext()
        {
            _eventTrackerService.TrackEvent("Report_ViewedNextSteps");
            var viewModelArgument = new Dictionary<string, object>
            {
                { "ValuationReport", ValuationReport }
            };
            await _navigationService.Navigate<ValuationWhatsNextViewModel>(viewModelArgument);
        }
    }
}
