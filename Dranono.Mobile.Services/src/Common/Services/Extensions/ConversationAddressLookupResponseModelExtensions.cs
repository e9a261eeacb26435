/*
 * Maps an address lookup response onto the AddressLookupModel lookup type, copying the message,
 * county, postcode, status code, town and each premises entry.
 */
using System.Linq;
using Dranono.Mobile.Services.Common.Models.Lookup;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Services.Common.Services.Extensions
{
    public static class ConversationAddressLookupResponseModelExtensions
    {
        public static AddressLookupModel MapToAddressLookupModel(this AddressLookupResponseModel responseModel)
        {
            // A null Premises list stays null; otherwise each entry becomes a new
            // AddressLookupPremisesModel with its number and street, and ToList materialises the
            // result.
            return new AddressLookupModel
            {
                Message = responseModel.Message,
                County = responseModel.County,
                Postcode = responseModel.Postcode,
                Premises = responseModel.Premises?.Select(x => new AddressLookupModel.AddressLookupPremisesModel
                {
                    Number = x.Number,
                    Street = x.Street
                }).ToList(),
                StatusCode = responseModel.StatusCode,
                Town = responseModel.Town
            };
        }
    }
}
