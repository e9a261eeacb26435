/*
 * Serves a fixed list holding one property for the version 3 property interface. The list is built
 * fresh on each call and returned in a 200 OK Refit response, with no network involved. Callers
 * can change their copy without affecting later calls.
 */
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;

namespace Dranono.Mobile.Services.Property.Services.Demo
{
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Dranono.Mobile.Services.Offers.Enums;
    using Dranono.Mobile.Services.Property.Enums;
    using Refit;

    public class PropertyDemoServiceV3 : IPropertyServiceV3
    {
        /// <summary>
        /// Returns a completed task directly without async, so no state machine is built. A new
        /// model is built on every call, so callers get their own copy.
        /// </summary>
        public Task<ApiResponse<PropertiesResponseModel>> GetProperties([Header("PbRequestOptionsHeader")] string options)
        {
            var result = new PropertiesResponseModel
            {
                Properties = new System.Collections.Generic.List<SimplePropertyModel>
                {       
                    new SimplePropertyModel
                    {
                        // All field values here are fixed except PublishDate. PublishDate is
                        // worked out from the local date on every call, so it is always 30 days
                        // before the day of the call and moves forward day by day.
                        Id = 8,
                        ListingId = "111",
                        Address = new SimpleAddressModel
                        {
                            Line1 = "12",
                            Line2 = "Example Lane",
                            Town = "Birmingham",
                            Postcode = "AB1 2CD",
                        },
                        ImageUrl = "https://assets.example/web-images/mobile_app/demo_propertyimage3.jpg",
                        Bedrooms = 3,
                        PropertyStyleText = "Detached House",
                        AskingPrice = 250000,
                        IsToLet = false, 
                        RentFrequency = RentFrequency.Monthly,
                        LastActionCompleted = WorkflowStepType.UnderOffer,
                        PublishDate = System.DateTime.Today.AddDays(-30)
                    }
                }
            };

            // The options header value is never read, so every caller gets the same content.
            return Task.FromResult(new ApiResponse<PropertiesResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, result, null));
        }

    }
}
