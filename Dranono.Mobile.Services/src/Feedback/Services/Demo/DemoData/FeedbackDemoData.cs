/*
 * Holds the in-memory data the demo feedback service serves, built once by the static constructor
 * through Init. ReceivedFeedback gets four finished reviews of one property, timed from that
 * property's publish date in PropertyDemoData, and GivenFeedback gets one viewing with no feedback
 * record, timed from today. Both lists are public, settable and mutable: FeedbackDemoService
 * returns them by reference, and its DeclineFeedback edits GivenFeedback entries in place. Calling
 * Init again rebuilds both lists from scratch and drops any such edits.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Property.Services.Demo.DemoData;

namespace Dranono.Mobile.Services.Feedback.Services.Demo.DemoData
{
    /// <summary>
    /// Static, so every FeedbackDemoService instance shares the same lists and sees edits made
    /// through any other instance.
    /// </summary>
    public static class FeedbackDemoData
    {
        /// <summary>
        /// Runs Init once, before the first access to any member of the class. If building the data
        /// throws, the runtime wraps the exception in a TypeInitializationException, and the class
        /// stays unusable for the life of the process.
        /// </summary>
        static FeedbackDemoData()
        {
            Init();
        }
        /// <summary>
        /// Public, so callers can reset the demo state. The two setters share no data, and each one
        /// replaces its whole list.
        /// </summary>
        public static void Init()
        {
            // Each setter assigns a new list, so a list a caller took earlier keeps its old
            // entries and does not see the rebuild.
            SetReceivedFeedbackItems();
            SetGivenFeedbackItems();
        }

        /// <summary>
        /// Reviews that others left on the demo user's property. GetFeedback returns all of them
        /// and GetLatestFeedback only the first, so the order of the entries matters.
        /// </summary>
        public static List<FeedbackResponseModel> ReceivedFeedback { get; set; }

        /// <summary>
        /// Viewings the demo user attended on other people's properties, as GetFeedbackLeft lists
        /// them.
        /// </summary>
        public static List<FeedbackResponseModel> GivenFeedback { get; set; }

        public static PagingMetadataResponseModel BasicMetaDataResponse { get; set; }

        private static void SetReceivedFeedbackItems()
        {
            // Find returns null if PropertyDemoData has no property with Id 8, and .Value throws
            // if its PublishDate is null, so that data must exist before this runs. Only the day
            // part is kept. Each review builds a clock time on that day with Kind Unspecified,
            // which ToUniversalTime treats as local time, and then adds days. For a publish day of
            // the 10th, the first review becomes 16:00 local on the 10th, converted to UTC and
            // moved to the 11th.
            var date = PropertyDemoData.DashboardProperties.Find(x => x.Id == 8).PublishDate.Value;

            // All four entries review property 8, with the same owner and IsRead true. Their
            // ratings drive the service summary: presentation averages 4 and price 5, while
            // suitability is (5+5+3+5)/4 = 4.5, which Math.Round rounds to the even 4.
            ReceivedFeedback = new List<FeedbackResponseModel>(new[]
            {
                new FeedbackResponseModel{
                    // Ids run from 3 to 6 here. DeclineFeedback takes the highest id across both
                    // lists plus one, so the first id it hands out is 7.
                    Id = 3,
                    User = new UserModel()
                    {
                        UserId = 5,
                        FirstName = "Alex",
                        LastName = "Morgan",
                        Title = "Mr"
                    },
                    Property = new Property.Models.Domain.SimplePropertyModel()
                    {
                        Id = 8,
                        Address = new Property.Models.Domain.SimpleAddressModel()
                        {
                            Line1 = "12",
                            Line2 = "Example Road",
                            Postcode = "AB1 2CD",
                            Town = "Sampletown"
                        },
                        ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Owner = new UserModel()
                        {
                            UserId = 4,
                            FirstName = "Sam",
                            LastName = "Carter",
                            Title = "Mr"
                        }
                    },
                    PresentationRating = 4,
                    SuitabilityRating = 5,
                    PriceRating = 5,
                    Comments = "Great viewing on a great property. It was everything we expected and it’s at the top of our list so far!",
                    ViewingDate = new DateTime(date.Year, date.Month, date.Day, 16, 0, 0).ToUniversalTime().AddDays(1),
                    IsRead = true,
                    DeclinedToLeaveFeedback = false
                },
                new FeedbackResponseModel{
                    Id = 4,
                    User = new UserModel()
                    {
                        UserId = 6,
                        FirstName = "Chris",
                        LastName = "Hale",
                        Title = "Mr"
                    },
                    Property = new Property.Models.Domain.SimplePropertyModel()
                    {
                        Id = 8,
                        Address = new Property.Models.Domain.SimpleAddressModel()
                        {
                            Line1 = "12",
                            Line2 = "Example Road",
                            Postcode = "AB1 2CD",
                            Town = "Sampletown"
                        },
                        ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Owner = new UserModel()
                        {
                            UserId = 4,
                            FirstName = "Sam",
                            LastName = "Carter",
                            Title = "Mr"
                        }
                    },
                    PresentationRating = 4,
                    SuitabilityRating = 5,
                    PriceRating = 5,
                    Comments = "Garden was slightly smaller than we wanted, but we loved the rest of the property! We’ll most likely be making an offer.",
                    ViewingDate = new DateTime(date.Year, date.Month, date.Day, 18, 45, 0).ToUniversalTime().AddDays(2),
                    IsRead = true,
                    DeclinedToLeaveFeedback = false
                },
                new FeedbackResponseModel{
                    Id = 5,
                    User = new UserModel()
                    {
                        UserId = 3,
                        FirstName = "Dana",
                        LastName = "Reed",
                        Title = "Ms"
                    },
                    Property = new Property.Models.Domain.SimplePropertyModel()
                    {
                        Id = 8,
                        Address = new Property.Models.Domain.SimpleAddressModel()
                        {
                            Line1 = "12",
                            Line2 = "Example Road",
                            Postcode = "AB1 2CD",
                            Town = "Sampletown"
                        },
                        ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Owner = new UserModel()
                        {
                            UserId = 4,
                            FirstName = "Sam",
                            LastName = "Carter",
                            Title = "Mr"
                        }
                    },
                    PresentationRating = 4,
                    SuitabilityRating = 3,
                    PriceRating = 5,
                    Comments = "We liked the property overall but felt that more work was needed than we wanted to do. While this was reflected in the price, for us it just wasn’t the right fit.",
                    ViewingDate = new DateTime(date.Year, date.Month, date.Day, 18, 26, 0).ToUniversalTime().AddDays(2),
                    IsRead = true,
                    DeclinedToLeaveFeedback = false
                },
                new FeedbackResponseModel{
                    Id = 6,
                    User = new UserModel()
                    {
                        UserId = 7,
                        FirstName = "Pat",
                        LastName = "Lane",
                        Title = "Ms"
                    },
                    Property = new Property.Models.Domain.SimplePropertyModel()
                    {
                        Id = 8,
                        Address = new Property.Models.Domain.SimpleAddressModel()
                        {
                            Line1 = "12",
                            Line2 = "Example Road",
                            Postcode = "AB1 2CD",
                            Town = "Sampletown"
                        },
                        ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Owner = new UserModel()
                        {
                            UserId = 4,
                            FirstName = "Sam",
                            LastName = "Carter",
                            Title = "Mr"
                        }
                    },
                    PresentationRating = 4,
                    SuitabilityRating = 5,
                    PriceRating = 5,
                    Comments = "Lovely house, but we’re unsure about the area. We will need do some research before making any decisions.",
                    ViewingDate = new DateTime(date.Year, date.Month, date.Day, 13, 30, 0).ToUniversalTime().AddDays(2),
                    IsRead = true,
                    DeclinedToLeaveFeedback = false
                }
            });
        }

        /// <summary>
        /// The demo user's viewing of the property they made an offer on (OfferDemoServiceV3
        /// GetOffersMade), three days ago: no feedback record yet, so it awaits their feedback.
        /// </summary>
        private static void SetGivenFeedbackItems()
        {
            // A single viewing keyed by BookingId 9, which DeclineFeedback matches on. Its date is
            // midnight today in local time, minus three days, plus 11 hours, then converted to
            // UTC. It is therefore always three days before the day Init last ran.
            GivenFeedback = new List<FeedbackResponseModel>
            {
                new FeedbackResponseModel
                {
                    // A null Id marks the viewing as having no feedback record. DeclineFeedback
                    // fills it in, and reads it as 0 when it looks for the highest id.
                    Id = null,
                    BookingId = 9,
                    User = new UserModel
                    {
                        UserId = 4,
                        FirstName = "Sam",
                        LastName = "Carter",
                        Title = "Mr"
                    },
                    Property = new Property.Models.Domain.SimplePropertyModel()
                    {
                        Id = 9,
                        Address = new Property.Models.Domain.SimpleAddressModel()
                        {
                            Line1 = "34",
                            Line2 = "Sample Close",
                            Postcode = "B00 0BB",
                            Town = "Solihull"
                        },
                        ImageUrl = "https://demo-assets.example/web-images/mobile_app/demo_propertyimage5.jpeg",
                        Owner = new UserModel()
                        {
                            UserId = 1,
                            FirstName = "Nora",
                            LastName = "Vale"
                        }
                    },
                    ViewingDate = DateTime.Today.AddDays(-3).AddHours(11).ToUniversalTime(),
                    IsRead = false,
                    DeclinedToLeaveFeedback = false
                }
            };
        }
    }
}
