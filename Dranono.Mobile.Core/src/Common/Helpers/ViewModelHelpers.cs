/*
 * Keeps a logged-in user's property summary and appointment info current by calling services
 * resolved from the IoC container. Property data comes either as REST property groups
 * (UpdateUserPropertyList) or as GraphQL nodes from the home page query (SetHomePageStartupData).
 * Both paths end in UpdateUserPropertiesInfo, which resets the user's count and id list and then
 * rebuilds them. UpdateUserPropertyList and AreUpcomingValuationsAvailable catch exceptions, log
 * them and report them to the event tracker. SetHomePageStartupData has no catch and only reports
 * an error carried on the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.GraphQL;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Queries.HomeStartupResponse;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Models.Extensions;
using Dranono.Mobile.Services.BookVal.Models.Extensions;
using Dranono.Mobile.Services.BookVal.Services;
using Dranono.Mobile.Services.BookVal.Services.Interfaces;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using NLog;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Common.Helpers
{
    public static class ViewModelHelpers
    {
        /// <summary>
        /// One logger, named after this class, shared by every helper here.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static async Task UpdateUserPropertyList(LoggedInUserModel loggedInUserModel)
        {
            var propertyService = IoC.Container.Get<IPropertyService>();
            try
            {
                var response = await propertyService.GetProperties(PropertyServiceOptionsHelper.UserTaskJson);
                // On a failed or empty response UpdateUserPropertiesInfo is never reached, so the
                // user's previous count and id list stay as they were.
                if (response.IsSuccessStatusCode && response.Content != null)
                {
                    var propertyGroups = response.Content.Properties.ToList().MapToPropertyGroupList();
                    UpdateUserPropertiesInfo(loggedInUserModel, propertyGroups);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                IoC.Container.Get<IEventTrackerService>().TrackException(e, EventAreaTypes.Generic, "ViewModelHelpers.UpdateAppPropertyList",null, AppGlobals.ToDictionary(true));
            }
        }

        /// <summary>
        /// Clears the user's property info, then rebuilds it from the flattened groups plus any
        /// nodes turned into models, and returns that combined list. The reset does not touch
        /// HasSinglePropertyLive or HasAtLeastOnePropertyLive, so on an empty result PropertyCount
        /// stays null and both flags keep their earlier values.
        /// </summary>
        public static List<IPropertyModel> UpdateUserPropertiesInfo(LoggedInUserModel loggedInUserModel,
            ICollection<PropertyGroup> propertyGroups = null,
            ICollection<Node> propertiesNodes = null)
        {
            var propertyModels = new List<IPropertyModel>();
            
            ResetUserPropertiesInfo(loggedInUserModel);
            
            // With no input at all the user is left in the reset state and an empty list is
            // returned.
            if (propertyGroups == null && propertiesNodes == null)
            {
                return propertyModels;
            }

            if (propertyGroups != null)
            {
                propertyModels = propertyGroups.SelectMany(x => x).ToList();
            }

            if (propertiesNodes != null)
            {
                // Nodes whose last completed step parses as a WorkflowStepType are added as new
                // models after those from the groups.
                propertyModels = SetWorkFlowSteps(propertiesNodes, propertyModels);
            }

            var propertyCount = propertyModels.Count;

            if (propertyModels.Count <= 0)
            {
                return propertyModels;
            }
            
            // HasSinglePropertyLive is only written when exactly one property exists. For example,
            // one live property sets it to true, while two properties leave it unchanged.
            if (propertyModels.Count == 1)
            {
                var singleProperty = propertyModels.FirstOrDefault();
                if (singleProperty != null)
                {
                    loggedInUserModel.HasSinglePropertyLive = singleProperty.IsLive;
                }
            }

            loggedInUserModel.HasAtLeastOnePropertyLive = propertyModels.Any(x => x.IsLive);
            
            var propertyIdList = new List<int>();
            propertyIdList.AddRange(propertyModels.Select(property => property.Id));

            // For example, models with ids 7 and 9 give PropertyCount 2 and PropertyIdList [7, 9].
            // The list is cleared again so it never holds ids from an earlier call.
            loggedInUserModel.PropertyCount = propertyCount;
            loggedInUserModel.PropertyIdList.Clear();
            loggedInUserModel.PropertyIdList.AddRange(propertyIdList);
            return propertyModels;
        }
        
        public static void ResetUserPropertiesInfo(LoggedInUserModel loggedInUserModel)
        {
            loggedInUserModel.PropertyCount = null;
            loggedInUserModel.PropertyIdList.Clear();
        }

        /// <summary>
        /// Asks for appointments from now (UTC) to one year ahead. Returns true only when the
        /// mapped list has at least one entry; a failed response or any exception gives false.
        /// </summary>
        public static async Task<bool> AreUpcomingValuationsAvailable()
        {
            try
            {
                var bookValService = IoC.Container.Get<IValuationService>();
                var valuationStartDate = DateTime.UtcNow;
                var valuationEndDate = DateTime.UtcNow.AddYears(1);
                var response = await bookValService.GetValuationAppointments(
                    SchedulingApiOptionsHelper.UserTaskJson, valuationStartDate, valuationEndDate);

                if ((response.Content == null) || !response.IsSuccessStatusCode)
                {
                    return false;
                }
                return response.Content.MapToAppointmentList().Count > 0;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // Unlike the other handlers, this one reports a local-time stamp and the exception
                // message rather than the AppGlobals dictionary.
                var properties = new Dictionary<string, string>
                {
                    { "TimeStamp", DateTime.Now.ToString() },
                    { "Message", e.Message }
                };
                IoC.Container.Get<IEventTrackerService>().TrackException(e, EventAreaTypes.Generic, "ViewModelHelpers.AreUpcomingValuationsAvailable", e.Message, properties);
                return false;
            }
        }

        public static async Task SetHomePageStartupData(LoggedInUserModel loggedInUserModel)
        {
            var homeService = IoC.Container.Get<IHomeGraphQLService>();
            var eventTrackerService = IoC.Container.Get<IEventTrackerService>();

            var response = await homeService.GetHomePageData();
            // On any error the user model is left untouched. Only an error object carried on the
            // response is tracked.
            if (response.HasErrors())
            {
                if (response?.Error != null)
                {
                    eventTrackerService.TrackException(
                        response.Error, 
                        EventAreaTypes.HomeService, 
                        "ViewModelHelpers.SetHomePageStartupData", 
                        "GetHomePageData Response",
                        AppGlobals.ToDictionary(true));
                }
                return;
            }

            // A missing user leaves the model as it was. Missing appointment sections set the
            // counts to null.
            var user = response.Content.Data?.User;
            if (user != null)
            {
                loggedInUserModel.UpcomingAppointments = user.UpcomingAppointments?.TotalCount;
                loggedInUserModel.RequestedAppointments = user.RequestedAppointments?.TotalCount;
                var propertiesNodes = user.Properties?.Nodes;
                // Null groups mean the property list is built only from the GraphQL nodes.
                UpdateUserPropertiesInfo(loggedInUserModel, null, propertiesNodes);
            }
        }

        /// <summary>
        /// Builds a PropertyModel holding only an Id and a last completed step for each node,
        /// appending to the given list or to a new one if it is null. Nodes whose step text does
        /// not parse are skipped silently.
        /// </summary>
        private static List<IPropertyModel> SetWorkFlowSteps(ICollection<Node> propertiesNode, List<IPropertyModel> propertyModels)
        {
            if (propertiesNode.Count == 0)
            {
                return new List<IPropertyModel>();
            }
            
            var stepRuleService = IoC.Container.Get<IWorkFlowStepTypeRulesService>();
            if (propertyModels == null)
            {
                propertyModels = new List<IPropertyModel>();
            }
            
            foreach (var node in propertiesNode)
            {
                // This TryParse overload is case-sensitive and also accepts numeric strings.
                if (Enum.TryParse(node.LastActionCompleted, out WorkflowStepType workFlowStep))
                {
                    var propertyModel = new PropertyModel(stepRuleService) { Id = node.Id,
                        LastActionCompleted = workFlowStep};
                    propertyModels.Add(propertyModel);
                }
            }

            return propertyModels;
        }
    }
}
