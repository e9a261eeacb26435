/*
 * Supplies demo search-detail data for a single property, id 8, plus one shared description
 * object, both kept in static properties. The static constructor runs Init, which builds the
 * detail list and the description. GetPropertyDetail rebuilds only the detail list if it has been
 * set to null, then looks a property up by id.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Utils.Constants;
using Dranono.Mobile.Services.Property.Models.Response;

// ReSharper disable StringLiteralTypo

namespace Dranono.Mobile.Services.Property.Services.Demo.DemoData
{
    public static class PropertyDetailDemoData
    {
        /// <summary>
        /// Runs Init once before the first use of the class.
        /// </summary>
        static PropertyDetailDemoData()
        {
            Init();
        }

        public static void Init()
        {
            SetPropertyDetailsItems();
            SetPropertyDescription();
        }

        /// <summary>
        /// Builds the one-entry list locally and then assigns it, replacing any list stored
        /// earlier.
        /// </summary>
        private static void SetPropertyDetailsItems()
        {
            var propertyDetails = new List<SearchPropertyDetailResponseModel>();

            // Id 8 and its address, price, postcode and image URL match dashboard entry 8 in
            // PropertyDemoData. TimeZone is stored as the string from ToFriendlyString rather than
            // as the enum. The description separates paragraphs with two Environment.NewLine
            // values, so the line break is the platform's own.
            propertyDetails.Add(
                new SearchPropertyDetailResponseModel
                {
                    Id = 8,
                    Address = DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address,
                    MarketPrice = 250000,
                    Postcode = "B26 3XA",
                    PrimaryImageThumbnail = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                    PrimaryImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                    TimeZone = IanaTimeZone.EuropeLondon.ToFriendlyString(),
                    UserId = 4,
                    Title = "3 bedroom detached house",
                    StarPoints = new List<string>
                                     {
                                         "Three large bedrooms",
                                         "One en-suite bathroom",
                                         "Family bathroom",
                                         "Central heating and double glazing",
                                         "Garage and driveway",
                                         "Kitchen",
                                         "Lounge and dining area",
                                         "Rear garden"
                                     },
                    Description = "This well-presented, detached family home is located in a quiet part of Sheldon. "
                                  +
                                  "It’s close to local amenities including multiple supermarkets, a high street and a leisure centre. "
                                  + "Plus, it has two schools nearby." + Environment.NewLine + Environment.NewLine
                                  + "The property has a lounge, a dining room and a newly fitted modern kitchen on the ground floor. "
                                  + "It has three spacious bedrooms on the first floor, with an en-suite bathroom in the largest bedroom. "
                                  + "The first-floor family bathroom has also been renovated recently." + Environment.NewLine + Environment.NewLine
                                  + "There’s a large garden to the rear of the property, a garage to the side and a driveway to the front "
                                  + "with space for multiple vehicles to park. "
                                  + "The property has double glazing and central heating throughout." + Environment.NewLine + Environment.NewLine
                                  + "A rare find in a great area; book a viewing for a closer look!",
                    Images = new List<SearchPropertyDetailImage>
                                 {
                                    new()
                                    {
                                        // Thumbnail and full image share one URL, the same as the
                                        // primary image above; the street view point lies slightly
                                        // apart from the property's own latitude and longitude.
                                        ThumbnailUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                                        Url = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg"
                                    }
                                 },
                    StreetViewData = new()
                                         {
                                             Latitude = 52.4601821M,
                                             Longitude = -1.7691557M,
                                             Heading = 280,
                                             Pitch = 0,
                                             Postcode = "B26 3XA"
                                         },
                    Latitude = 52.4603134M,
                    Longitude = -1.7690224M,
                    FloorplanUrl = "https://assets.example/web-images/mobile_app/demo_floorplan.jpg"
                });

            PropertyDetailsList = propertyDetails;
        }

        /// <summary>
        /// Returns the entry whose Id equals propertyId, or null when none does; only 8 is present
        /// after Init.
        /// </summary>
        public static SearchPropertyDetailResponseModel GetPropertyDetail(int propertyId)
        {
            // Restores the list if outside code has set PropertyDetailsList to null, so a lookup
            // still finds id 8. PropertyDescription is not rebuilt here.
            if (PropertyDetailsList == null)
            {
                SetPropertyDetailsItems();
            }

            // The null-conditional keeps the lookup from throwing if the list is still null, and
            // Find yields null for an unknown id.
            return PropertyDetailsList?.Find(x => x.Id == propertyId);
        }

        /// <summary>
        /// One attribute titled "The Property"; the demo service returns this same object for every
        /// property id.
        /// </summary>
        private static void SetPropertyDescription()
        {
            PropertyDescription = new DescriptionViewModel
                                      {
                                          Attributes = new List<DescriptionViewModel.Attribute>
                                              {
                                                  new() {Title = "The Property", Description = "The property is situated in a surburb east of Birmingham City Centre"}
                                              }
                                      };
        }

        /// <summary>
        /// Public setters let other code swap or clear these; GetPropertyDetail copes with a null
        /// list, but a null PropertyDescription is passed through as it is.
        /// </summary>
        public static List<SearchPropertyDetailResponseModel> PropertyDetailsList { get; set; }
        public static DescriptionViewModel PropertyDescription { get; set; }
    }
}
