/*
 * Builds a property model from a single property response, with the workflow rules service passed
 * in by the caller and the price formatter taken from the IoC container. Unlike the dashboard
 * mapping, it always formats the numeric market price, sets accompanied viewings, and sets both
 * advert price limits to zero.
 */
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;

namespace Dranono.Mobile.Services.Property.Models.Extensions
{
    public static class PropertyResponseModelExtensions
    {
        /// <summary>
        /// Convert Json data to PropertyModel.
        /// </summary>
        /// <param name="model">Response json model</param>
        /// <param name="workFlowStepTypeRulesService"></param>
        /// <returns>IPropertyModel</returns>
        public static IPropertyModel MapPropertyResponseToPropertyModel(IWorkFlowStepTypeRulesService workFlowStepTypeRulesService, PropertyResponseModel model)
        {
            var priceFormatter = IoC.Container.Get<IPriceFormatter>();

            // The passed-in service drives the derived status flags of the returned model, so it
            // must be non-null before any of them are read.
            return new PropertyModel(workFlowStepTypeRulesService)
            {
                Id = model.Id,
                Address = model.GetAddress.Replace(" ,", ","),
                AddressLine1 = model.Line1,
                AddressLine2 = model.Line2,
                AddressTown = model.Town,
                AddressCounty = model.County,
                AddressCountry = model.Country,
                AddressPostcode = model.Postcode,
                ImageUrl = model.PrimaryImageUrl,
                MarketingPrice = model.MarketPrice,
                PublishDate = model.PublishDate,
                LastActionCompleted = model.LastActionCompleted,
                IsToLet = model.ToLet,
                ContractsExchangedDate = model.CbStatusDate,
                RentFrequency = model.RentFrequency,
                PriceQualifier = model.PriceQualifier,
                RegionType = model.RegionType,
                HasAccompaniedViewings = model.HasAccompaniedViewings,
                MarketPriceFormatted = priceFormatter.From(model.MarketPrice, model.RentFrequency),
                PropertyTimeZone = model.PropertyTimeZone,
                MinAdvertPrice = 0,
                MaxAdvertPrice = 0
            };
        }
    }
}
