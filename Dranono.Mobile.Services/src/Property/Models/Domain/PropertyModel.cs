/*
 * Extends BasePropertyModel and passes the workflow-step rules service to its base, adding room
 * counts, style, a locale flag, activity and an unpublish date.
 */
using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Property.Services.Interfaces;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class PropertyModel : BasePropertyModel
    {
        public PropertyModel(IWorkFlowStepTypeRulesService _workFlowService) : base(_workFlowService)
        {
        }

        public int Bedrooms { get; set; }
        public int Bathrooms { get; set; }
        public string Style { get; set; }

        public bool IsGbLocale { get; set; }
        public ActivityModel Activity { get; set; }

        public DateTime? UnpublishDate { get; set; }

        /// <summary>
        /// Recomputed on every read from UnpublishDate in the inherited PropertyTimeZone; null when
        /// no unpublish date is set.
        /// </summary>
        public DateTimeExtended UnpublishDateExtended
        {
            get { return UnpublishDate?.GetDateTimeExtended(PropertyTimeZone); }
        }
    }
}
