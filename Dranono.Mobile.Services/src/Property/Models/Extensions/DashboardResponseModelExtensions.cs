/*
 * Turns dashboard API responses into property models, either as one flat list or as titled display
 * groups. Both paths pass each response item through MapPropertyResponseToPropertyModel, which
 * resolves the workflow rules service and price formatter from the IoC container, so the container
 * must be set up before either is called. Grouping filters the whole input list once per group by
 * ToLet and workflow flags, then appends only the non-empty groups in a fixed order. The group
 * filters are not mutually exclusive, so one property can show up under more than one heading.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;

namespace Dranono.Mobile.Services.Property.Models.Extensions
{
    public static class DashboardResponseModelExtensions
    {
        /// <summary>
        /// Keeps the order of data.Properties and maps every item, with no filtering.
        /// </summary>
        public static IList<IPropertyModel> MapToPropertyModelList( this DashboardResponseModel data)
        {
            return data
                    .Properties
                    .Select(MapPropertyResponseToPropertyModel)
                    .ToList();
        }

        /// <summary>
        /// Each group below enumerates data separately, so a list of n properties is scanned eight
        /// times, and every match is mapped into a new model.
        /// </summary>
        public static IList<PropertyGroup> MapToPropertyGroupList(this List<DashboardPropertyResponseModel> data)
        {
            var listToDisplay = new List<PropertyGroup>();
            // This flag decides whether under-offer-not-marketed properties leave the live group
            // and move to their own group; with false, the exclusion below never removes anything
            // and that group's filter matches nothing.
            var isAuLocale = false;

            var forSaleLive = new PropertyGroup("For Sale - Live");
            // A null ToLet reads as false through GetValueOrDefault, so properties with no let
            // flag are treated as for sale here and in every group below.
            forSaleLive.AddRange(data.Where(x => x.IsLive)
                .Where(x => !x.ToLet.GetValueOrDefault())
                .Where(x => !x.IsSold)
                .Where(x => !x.IsCompleted)
                .Where(x => !x.IsExchanged)
                .Where(x => !(x.IsUnderOfferNotMarketed && isAuLocale))
                .Select(MapPropertyResponseToPropertyModel));

            // Only IsSold is checked, so a sold property that is also completed or exchanged
            // appears both here and in the next group.
            var forSaleSold = new PropertyGroup("For Sale - Sold (subject to contract)");
            forSaleSold.AddRange(data
                .Where(x => !x.ToLet.GetValueOrDefault() && x.IsSold)
                .Select(MapPropertyResponseToPropertyModel));

            var forSaleCompletedExchanged = new PropertyGroup("For Sale - Completed / Exchanged");
            forSaleCompletedExchanged.AddRange(data
                .Where(x => !x.ToLet.GetValueOrDefault())
                .Where(x => x.IsCompleted || x.IsExchanged)
                .Select(MapPropertyResponseToPropertyModel));

            // Needs both IsLive and IsPublished to be false; a property that is published but not
            // live falls into none of the for-sale groups unless it is sold, completed or
            // exchanged.
            var forSaleNotLive = new PropertyGroup("For Sale - Not Live");
            forSaleNotLive.AddRange(data.Where(x => !x.IsLive && !x.IsPublished)
                .Where(x => !x.ToLet.GetValueOrDefault())
                .Select(MapPropertyResponseToPropertyModel));

            // Let properties are left out here and collected under "Let Properties" instead.
            var toLetLive = new PropertyGroup("To Let - Live");
            toLetLive.AddRange(data.Where(x => x.IsLive)
                .Where(x => x.ToLet.GetValueOrDefault())
                .Where(x => !x.IsLet)
                .Select(MapPropertyResponseToPropertyModel));

            // Unlike the live group, ToLet is not checked here, so a to-let property that meets
            // the under-offer condition would also land in this group.
            var forSaleUnderOfferNotMarketed = new PropertyGroup("For Sale - Under Offer - No Longer Marketed");
            forSaleUnderOfferNotMarketed.AddRange(data.Where(x => x.IsLive)
                .Where(x => x.IsUnderOfferNotMarketed && isAuLocale)
                .Select(MapPropertyResponseToPropertyModel));

            var toLetLet = new PropertyGroup("Let Properties");
            // The extra ToList makes no difference to the result, because AddRange takes the
            // mapped sequence either way.
            toLetLet.AddRange(data.Where(x => x.ToLet.GetValueOrDefault())
                .Where(x => x.IsLet)
                .Select(MapPropertyResponseToPropertyModel)
                .ToList());

            var toLetNotLive = new PropertyGroup("To Let - Not Live");
            // A to-let property that is neither live nor let only shows up here if it is
            // pre-active or removed; any other state leaves it out of every to-let group.
            toLetNotLive.AddRange(data.Where(x => x.ToLet.GetValueOrDefault())
                .Where(x => !x.IsLive)
                .Where(x => !x.IsLet)
                .Where(x => x.IsPreActive || x.IsRemoved)
                .Select(MapPropertyResponseToPropertyModel));

            // These checks set the display order: live sale groups first, then sold, completed and
            // not live, then the three to-let groups; empty groups are never added.
            if (forSaleLive.Count > 0)
                listToDisplay.Add(forSaleLive);

            if (forSaleUnderOfferNotMarketed.Count > 0)
                listToDisplay.Add(forSaleUnderOfferNotMarketed);

            if (forSaleSold.Count > 0)
                listToDisplay.Add(forSaleSold);

            if (forSaleCompletedExchanged.Count > 0)
                listToDisplay.Add(forSaleCompletedExchanged);

            if (forSaleNotLive.Count > 0)
                listToDisplay.Add(forSaleNotLive);

            if (toLetLive.Count > 0)
                listToDisplay.Add(toLetLive);

            if (toLetLet.Count > 0)
                listToDisplay.Add(toLetLet);

            if (toLetNotLive.Count > 0)
                listToDisplay.Add(toLetNotLive);

            return listToDisplay;
        }

        /// <summary>
        /// Convert Json data from dashboard to PropertyModel.
        /// </summary>
        /// <param name="model">Response json model</param>
        /// <returns>IPropertyModel</returns>
        public static IPropertyModel MapPropertyResponseToPropertyModel(this DashboardPropertyResponseModel model)
        {
            // Resolved once per mapped property, so grouping a list calls the container once for
            // each match.
            var priceFormatter = IoC.Container.Get<IPriceFormatter>();

            // The model gets its own rules service from the container, and derived flags such as
            // IsLive and Status on the result are worked out through that service from
            // LastActionCompleted.
            return new PropertyModel(IoC.Container.Get<IWorkFlowStepTypeRulesService>())
            {
                Id = model.Id,
                Address = model.Address.Replace(" ,", ","),
                AddressLine1 = model.AddressLine1,
                AddressLine2 = model.AddressLine2,
                AddressTown = model.AddressTown,
                AddressCounty = model.AddressCounty,
                AddressCountry = model.AddressCountry,
                AddressPostcode = model.AddressPostcode,
                ImageUrl = model.PrimaryImageUrl,
                MarketingPrice = model.MarketPrice,
                PublishDate = model.PublishDate,
                LastActionCompleted = model.LastActionCompleted,
                IsToLet = model.ToLet.GetValueOrDefault(),
                ContractsExchangedDate = model.ContractsExchangedDate,
                RentFrequency = model.RentFrequency,
                PriceQualifier = model.PriceQualifier,
                RegionType = model.RegionType,
                MarketPriceFormatted = string.IsNullOrEmpty(model.MarketPriceFormatted) ?
                    priceFormatter.From(model.MarketPrice, model.RentFrequency) : priceFormatter.From(model.MarketPriceFormatted, model.RentFrequency),
                PropertyTimeZone = model.PropertyTimeZone,
                MinAdvertPrice = model.MinAdvertPrice,
                MaxAdvertPrice = model.MaxAdvertPrice
            };
        }
    }
}
