/*
 * Shows the property being reviewed and collects three star-style ratings. Continue is enabled
 * only once every rating is above zero. When the user continues, the response model and the
 * ratings are passed on to LeaveFeedbackEntryViewModel. FeedbackResponse must be set before
 * Initialize to fill in the image and address.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using MvvmCross.Commands;
using Dranono.Mobile.Services.Feedback.Models.Response;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class LeaveFeedbackViewModel : NativeBaseViewModel
    {
        private string _propertyImageUrl;
        private string _address;
        private int _presentationRating;
        private int _suitabilityRating;
        private int _priceRating;
        private bool _canContinue;

        public FeedbackResponseModel FeedbackResponse { get; set; }

        public string PropertyImageUrl
        {
            get => _propertyImageUrl;
            set => RaiseAndUpdate(ref _propertyImageUrl, value);
        }

        public string Address
        {
            get => _address;
            set => RaiseAndUpdate(ref _address, value);
        }

        /// <summary>
        /// Each rating setter re-evaluates CanContinue, so the ratings can be set in any order.
        /// </summary>
        public int PresentationRating
        {
            get => _presentationRating;
            set
            {
                RaiseAndUpdate(ref _presentationRating, value);
                EnableContinueIfAllowed();
            }
        }

        public int SuitabilityRating
        {
            get => _suitabilityRating;
            set
            {
                RaiseAndUpdate(ref _suitabilityRating, value);
                EnableContinueIfAllowed();
            }
        }

        public int PriceRating
        {
            get => _priceRating;
            set
            {
                RaiseAndUpdate(ref _priceRating, value);
                EnableContinueIfAllowed();
            }
        }

        public bool CanContinue
        {
            get => _canContinue;
            set => RaiseAndUpdate(ref _canContinue, value);
        }

        public IMvxAsyncCommand ContinueCommand => new MvxAsyncCommand(ContinueToNextPage);

        public LeaveFeedbackViewModel()
        {
            PageTitle = "Leave feedback";
        }

        public override async Task Initialize()
        {
            // With no response model, the image and address stay null. The ratings still work.
            if (FeedbackResponse == null)
            {
                return;
            }

            if (FeedbackResponse.Property != null)
            {
                var property = FeedbackResponse.Property;
                PropertyImageUrl = property.ImageUrl;
                // Reads Address without a null check, so a property passed here must have one. The
                // result looks like "Line1 Line2, Town, Postcode".
                Address = $"{property.Address.Line1} {property.Address.Line2}, {property.Address.Town}, {property.Address.Postcode}";
            }

            await Task.FromResult(true);
        }

        private void EnableContinueIfAllowed()
        {
            // Example: presentation 4, suitability 3, price 0 gives false. Setting price to 2 then
            // gives true.
            CanContinue = SuitabilityRating > 0 && PresentationRating > 0 && PriceRating > 0;
        }

        private async Task ContinueToNextPage()
        {
            // These string keys must match what the next page reads from its navigation
            // parameters.
            var navParams = new Dictionary<string, object>
            {
                ["FeedbackResponse"] = FeedbackResponse,
                ["PresentationRating"] = PresentationRating,
                ["SuitabilityRating"] = SuitabilityRating,
                ["PriceRating"] = PriceRating
            };
            await _navigationService.Navigate<LeaveFeedbackEntryViewModel>(navParams);
        }
    }
}
