using System;
using System.Globalization;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    /// <summary>
    /// Status, stage and display values are all worked out by the rules service from
    /// LastActionCompleted, so that value must be set before they are read.
    /// </summary>
    public class BasePropertyModel : IPropertyModel
    {
        private readonly IWorkFlowStepTypeRulesService workFlowService;

        /// <summary>
        /// The service is used by every computed property, so a null service makes those reads
        /// throw.
        /// </summary>
        public BasePropertyModel(IWorkFlowStepTypeRulesService _workFlowService)
        {
            this.workFlowService = _workFlowService;
        }

        public int Id { get; set; }

        /// <summary>
        /// Full address of property with (, between town and county)
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// First line of address
        /// </summary>
        public string AddressLine1 { get; set; }

        /// <summary>
        /// Second line of address
        /// </summary>
        public string AddressLine2 { get; set; }

        /// <summary>
        /// Third line of address
        /// </summary>
        public string AddressTown { get; set; }

        /// <summary>
        /// Fourth line of address
        /// </summary>
        public string AddressCounty { get; set; }

        /// <summary>
        /// Fifth line of address
        /// </summary>
        public string AddressCountry { get; set; }

        /// <summary>
        /// Sixth line of address
        /// </summary>
        public string AddressPostcode { get; set; }

        /// <summary>
        /// Main image URL
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Marketing price of Property
        /// </summary>
        public decimal MarketingPrice { get; set; }

        /// <summary>
        /// If property is to let
        /// </summary>
        public bool IsToLet { get; set; }

        /// <summary>
        /// Is the property for sale
        /// </summary>
        public bool IsForSale => !IsToLet;

        /// <summary>
        /// When property was published
        /// </summary>
        public DateTime? PublishDate { get; set; }

        /// <summary>
        /// Date/Time property was published, in the property's time zone.
        /// </summary>
        public DateTimeExtended PublishDateExtended => PublishDate?.GetDateTimeExtended(PropertyTimeZone);

        /// <summary>
        /// Last Action completed from property workflow
        /// </summary>
        public WorkflowStepType LastActionCompleted { get; set; }

        /// <summary>
        /// If property published workflow step completed.
        /// </summary>
        public bool IsLive => this.workFlowService.IsLive(LastActionCompleted);

        /// <summary>
        /// If property completed workflow step completed.
        /// </summary>
        public bool IsCompleted => this.workFlowService.IsCompleted(LastActionCompleted);

        /// <summary>
        /// If property published workflow step completed.
        /// </summary>
        public bool IsPublished => this.workFlowService.IsPublished(LastActionCompleted, PublishDate);

        /// <summary>
        /// If property sold or completed workflow step completed.
        /// </summary>
        public bool IsSoldOrCompleted => this.workFlowService.IsSoldOrCompleted(LastActionCompleted);

        /// <summary>
        /// If property Exchanged Date into the past.
        /// </summary>
        public bool IsExchanged => this.workFlowService.IsExchanged(LastActionCompleted, ContractsExchangedDate);

        /// <summary>
        /// If property has valuation?
        /// </summary>
        public bool HadOrHavingValuation => this.workFlowService.HadOrHavingValuation(LastActionCompleted);

        /// <summary>
        /// Get (calculated) status from last workflow action and publish date.
        /// </summary>
        public PropertyStatus Status => this.workFlowService.Status(LastActionCompleted, IsToLet, PublishDate);

        /// <summary>
        /// Text size depending on the LastActionCompleted
        /// </summary>
        public int StatusTextSize => this.workFlowService.StatusTextSize(LastActionCompleted);

        /// <summary>
        /// get the caveat text
        /// </summary>
        public string CaveatText => this.workFlowService.CaveatText(LastActionCompleted, IsToLet);

        /// <summary>
        /// Text displayed in Agent Status
        /// </summary>
        public string StatusText => this.workFlowService.StatusText(LastActionCompleted);

        /// <summary>
        /// Display badge on dashboard
        /// </summary>
        public bool HasBadge => this.workFlowService.HasBadge(LastActionCompleted) && !CultureInfo.CurrentCulture.Name.Equals("en-US");

        /// <summary>
        /// Color of status text in dashboard.
        /// </summary>
        public Color StatusColour => this.workFlowService.StatusColour(LastActionCompleted);

        /// <summary>
        /// Qualifier code for fixed price, from asking price, guide price...
        /// </summary>
        public PriceQualifier PriceQualifier { get; set; }

        /// <summary>
        /// Extended price qualifier
        /// </summary>
        public string ExtendedPriceQualifier
        {
            get
            {
                // Worked out again on every read from the qualifier code.
                return PriceQualifier.ToFriendly();
            }
        }

        /// <summary>
        /// Indicate if there are any accompanied viewings available for this property
        /// </summary>
        public bool HasAccompaniedViewings { get; set; }
        /// <summary>
        /// Contracts exchanged date
        /// </summary>
        public DateTime? ContractsExchangedDate { get; set; }

        /// <summary>
        /// Regulatory Certificate Is being Validated
        /// </summary>
        public bool RegulatoryCertificateIsBeingValidated { get; set; }

        /// <summary>
        /// Only for property type To Let (To Rent)
        /// </summary>
        public RentFrequency? RentFrequency { get; set; }

        /// <summary>
        /// Market price formatted by currency
        /// </summary>
        public string MarketPriceFormatted { get; set; }

        /// <summary>
        /// Timezone for converting the Publish Date correctly
        /// </summary>
        public IanaTimeZone PropertyTimeZone { get; set; }

        /// <summary>
        /// Min Advert price from api
        /// </summary>
        public int MinAdvertPrice { get; set; }

        /// <summary>
        /// Max Advert price from api
        /// </summary>
        public int MaxAdvertPrice { get; set; }

        public string RegionType { get; set; }
    }
}
