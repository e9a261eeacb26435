/*
 * Builds the display values for one row in the list of offers the user has made, all taken from a
 * single PropertyOfferModel. The constructor stores the offer first. It then derives two property
 * status pills from the offer's property, using a workflow-rules service resolved from the IoC
 * container. The offer's status gives an offer pill and the offer summary gives its text, and the
 * image URL and a one-line address are copied from the property. Every display value is stored
 * through SetProperty from the ObservableObject base. The parameterless constructor leaves all of
 * them null.
 */
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Extensions;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Property.Services.Interfaces;

namespace Dranono.Mobile.Core.Offers.ViewModels
{
    public class MadeOfferViewModel : ObservableObject
    {
        private StatusPillViewModel _primaryPropertyStatusPill;
        private StatusPillViewModel _secondaryPropertyStatusPill;
        private StatusPillViewModel _offerStatusPill;
        private string _offerSummary;
        private string _propertyImageUrl;
        private string _address;

        /// <summary>
        /// Offer must be assigned before the helper calls, because SetPropertyStatus reads the
        /// property and not the parameter. A null offer, Property or Address throws
        /// NullReferenceException before construction completes.
        /// </summary>
        public MadeOfferViewModel(PropertyOfferModel offer)
        {
            Offer = offer;
            SetPropertyStatus();
            SetOfferStatus(offer);
            this.PropertyImageUrl = Offer.Property.ImageUrl;
            // String concatenation treats a null part as empty, so the separators always appear:
            // Line1 "A", Line2 null, Town "T" and Postcode "P" give "A , T, P".
            this.Address = Offer.Property.Address.Line1 + " " + Offer.Property.Address.Line2 + ", " + Offer.Property.Address.Town + ", " + Offer.Property.Address.Postcode;
        }

        private void SetPropertyStatus()
        {
            // The service is resolved from the container at construction time rather than
            // injected, so the container must be set up before any instance is built with an
            // offer. The same instance is used for both pills.
            var workFlowStepTypeRulesService = IoC.Container.Get<IWorkFlowStepTypeRulesService>();
            this.PrimaryPropertyStatusPill = Offer.Property.GetPrimaryPropertyStatusPill(workFlowStepTypeRulesService);
            this.SecondaryPropertyStatusPill = Offer.Property.GetSecondaryPropertyStatusPill(
                workFlowStepTypeRulesService, false);
        }

        /// <summary>
        /// Copies the summary as it stands, then picks a pill colour and label from the status.
        /// OfferStatusPill is never left null, because statuses with nothing to show still get a
        /// pill object.
        /// </summary>
        private void SetOfferStatus(PropertyOfferModel offer)
        {
            OfferSummary = offer.OfferSummary;
            switch (offer.Status)
            {
                case OfferStatus.AwaitingProvisionalAcceptance:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Grey, Text = "Offer made"
                    };
                    break;
                case OfferStatus.BuyerWithdrawn:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White, Text = "Withdrawn"
                    };
                    break;
                case OfferStatus.SellerModified:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Grey, Text = "Updated offer"
                    };
                    break;
                // Purple covers four statuses in this switch:
                // SellerWithdrawnProvisionalAcceptance, SellerDeclined, ProvisionalAccept and
                // SellerUpdated. Only AgreedWithVendor gets Green.
                case OfferStatus.SellerWithdrawnProvisionalAcceptance:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple, Text = "Withdrawn acceptance"
                    };
                    break;
                case OfferStatus.Withdrawn:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White, Text = "Withdrawn"
                    };
                    break;
                // Draft keeps a pill object but with Invisible colour and empty text, so bindings
                // see a non-null value while nothing is displayed. Lapsed is handled the same way.
                case OfferStatus.Draft:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Invisible, Text = ""
                    };
                    break;
                case OfferStatus.SellerDeclined:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple, Text = "Declined"
                    };
                    break;
                case OfferStatus.ProvisionalAccept:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple, Text = "Provisionally accepted"
                    };
                    break;
                case OfferStatus.AgreedWithVendor:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Green, Text = "Accepted"
                    };
                    break;
                case OfferStatus.InstructedByBuyer:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White, Text = "Withdrawn"
                    };
                    break;
                case OfferStatus.SellerUpdated:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple, Text = "Counter-offer"
                    };
                    break;
                case OfferStatus.Active:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White, Text = "Withdrawn"
                    };
                    break;
                case OfferStatus.Lapsed:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Invisible, Text = ""
                    };
                    break;
                // Any OfferStatus value without its own case lands here and shows no pill,
                // including a value cast from a number the enum does not name.
                default:
                    this.OfferStatusPill = new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Invisible, Text = ""
                    };
                    break;
            }
        }

        /// <summary>
        /// Every property stays null. The private helpers are not called, so an instance built this
        /// way only gets values through the public setters.
        /// </summary>
        public MadeOfferViewModel()
        {
        }

        /// <summary>
        /// A plain auto-property with no change notification. Assigning a new offer later does not
        /// recompute the pills, summary, image or address, which are derived once in the
        /// constructor.
        /// </summary>
        public PropertyOfferModel Offer { get; set; }

        public StatusPillViewModel PrimaryPropertyStatusPill
        {
            get { return this._primaryPropertyStatusPill; }
            set { SetProperty(ref _primaryPropertyStatusPill, value); }
        }

        public StatusPillViewModel SecondaryPropertyStatusPill
        {
            get { return this._secondaryPropertyStatusPill; }
            set { SetProperty(ref _secondaryPropertyStatusPill, value); }
        }

        public StatusPillViewModel OfferStatusPill
        {
            get { return this._offerStatusPill; }
            set { SetProperty(ref _offerStatusPill, value); }
        }

        public string OfferSummary
        {
            get { return this._offerSummary; }
            set { SetProperty(ref _offerSummary, value); }
        }

        public string PropertyImageUrl
        {
            get { return this._propertyImageUrl; }
            set { SetProperty(ref _propertyImageUrl, value); }
        }

        public string Address
        {
            get { return this._address; }
            set { SetProperty(ref _address, value); }
        }
    }
}
