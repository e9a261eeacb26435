/*
 * Feedback list row that shows a property's image and formatted address and opens that property's
 * listing when tapped. The constructor copies what it needs from the property model, keeping only
 * the Id for navigation. Tapping logs an event and then navigates to PropertyDetailsViewModel with
 * the Id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class PropertyDetailsItemViewModel : BaseFeedbackItemViewModel
    {
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Only the Id is kept from the model. The listing page loads its own details from it.
        /// </summary>
        private readonly int _propertyId;
        private string _imageUrl;
        private string _address;

        public string ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value);
        }

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public IMvxAsyncCommand ViewPropertyListingCommand => new MvxAsyncCommand(ViewPropertyListing);

        /// <summary>
        /// Leaves the navigation service null, the Id at 0 and the text fields null.
        /// </summary>
        public PropertyDetailsItemViewModel()
        {
        }

        public PropertyDetailsItemViewModel(INavigationService navigationService, SimplePropertyModel property)
        {
            _navigationService = navigationService;
            _propertyId = property.Id;
            ImageUrl = property.ImageUrl;
            Address =
                $"{property.Address.Line1} {property.Address.Line2}, {property.Address.Town}, {property.Address.Postcode}";
        }

        private async Task ViewPropertyListing()
        {
            // The tracker is resolved from the container at tap time rather than injected.
            IoC.Container.Get<IEventTrackerService>().TrackEvent("LeaveFeedback_ViewPropertyListing");

            var navParams = new Dictionary<string, object>
            {
                ["PropertyId"] = _propertyId
            };
            await _navigationService.Navigate<PropertyDetailsViewModel>(navParams);
        }
    }
}
