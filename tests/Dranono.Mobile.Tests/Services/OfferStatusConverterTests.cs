using System;
using System.Reflection;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Landlord;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings;
using Dranono.Mobile.Services.SiteConfig;
using Xunit;

namespace Dranono.Mobile.Tests.Services
{
    /// <summary>
    /// OfferStatusConverter: the words an offer's status is shown in, for the buyer, seller,
    /// tenant or landlord, as the offer and negotiation models ask for them.
    /// </summary>
    public class OfferStatusConverterTests
    {
        private const string LawyerDetailsText = "The offer will only be formally accepted when both parties' lawyer details have been entered.";

        [Theory]
        [InlineData(OfferStatus.OfferMade, true, "New offer from Owen Reed")]
        [InlineData(OfferStatus.OfferMade, false, "You have made an offer")]
        [InlineData(OfferStatus.WithdrawAcceptance, true, "Ended negotiations with Owen Reed")]
        [InlineData(OfferStatus.WithdrawCounterOffer, false, "Negotiations have ended")]
        [InlineData(OfferStatus.RenegotiationOfferMade, false, "Renegotiation - Offer made")]
        [InlineData(OfferStatus.Draft, true, "Unknown offer status")]
        public void OfferSummary_NamesTheOffererToTheOwnerOnly(OfferStatus status, bool ownProperty, string expected)
        {
            var offer = new BaseOfferModel { OfferStatus = status, OffererName = "Owen Reed", IsOwnProperty = ownProperty };

            Assert.Equal(expected, offer.OfferSummary);
        }

        [Theory]
        [InlineData(OfferStatus.CounterOfferMade, "Negotiated", "Counter offer made")]
        [InlineData(OfferStatus.WithdrawOffer, "Buyer withdrew offer", "Offer withdrawn")]
        [InlineData(OfferStatus.RenegotiationOfferMade, "Unknown offer status", "Unknown offer status")]
        public void SellersNegotiation_ShowsTheLatestActionsStatus(OfferStatus latest, string status, string headline)
        {
            var negotiation = new BaseNegotiationModel { OfferStatus = OfferStatus.OfferMade, NegotiationHistoryLatestOfferActionStatus = latest };

            Assert.Equal((status, headline), (negotiation.OfferNegotiationStatus, negotiation.OfferNegotiationStatusHeadline));
        }

        [Theory]
        [InlineData(UserRole.Buyer, OfferStatus.CounterOfferMade, null, "Declined - open to negotiation")]
        [InlineData(UserRole.Buyer, OfferStatus.Acceptable, null, LawyerDetailsText)]
        [InlineData(UserRole.Seller, OfferStatus.WithdrawAcceptance, null, "You withdrew acceptance")]
        [InlineData(UserRole.Landlord, OfferStatus.WithdrawAcceptance, null, "Acceptance withdrawn")]
        [InlineData(UserRole.Landlord, OfferStatus.Acceptable, OfferTenancyStatus.ReferencingInProgress, "Referencing in progress")]
        [InlineData(UserRole.Landlord, OfferStatus.Acceptable, null, "Waiting on tenant to complete referencing")]
        [InlineData(UserRole.Tenant, OfferStatus.OfferMade, null, "")]
        public void HistoryHeadline_IsWordedForTheUsersRole(UserRole role, OfferStatus status, OfferTenancyStatus? tenancy, string expected)
        {
            var step = new NegotiationHistoryOfferModel { OfferNegotiationUserRole = role, OfferStatus = status, OfferTenancyStatus = tenancy };

            Assert.Equal(expected, step.OfferNegotiationHistoryHeadline);
        }

        [Theory]
        [InlineData(true, "It is important that we speak to you now to verify your offer, so please contact us on 0121 496 0004 or you can email us at conveyancing@homesales.example to arrange a convenient time for us to contact you.")]
        [InlineData(false, LawyerDetailsText)]
        public void AcceptableOffer_AsksTheBuyerToCallWhenTheSiteControlsConveyancing(bool controlsConveyancing, string expected)
        {
            var config = DispatchProxy.Create<ISiteConfig, SiteConfigValues>();
            ((SiteConfigValues)(object)config).ControlsConveyancing = controlsConveyancing;
            var step = new NegotiationHistoryOfferModel { OfferNegotiationUserRole = UserRole.Buyer, OfferStatus = OfferStatus.Acceptable, SiteConfig = config };

            Assert.Equal(expected, step.OfferNegotiationHistoryHeadline);
        }

        [Theory]
        [InlineData(OfferStatus.Acceptable, null, RegionType.England, "You have provisionally accepted the offer")]
        [InlineData(OfferStatus.Acceptable, OfferTenancyStatus.ReferencingOrdered, RegionType.England, "The offer will only be formally accepted when the tenant's reference has been processed")]
        [InlineData(OfferStatus.Acceptable, OfferTenancyStatus.ReferencingOrdered, RegionType.Scotland, "The offer will only be formally accepted when the tenant's reference application has been made")]
        [InlineData(OfferStatus.Declined, OfferTenancyStatus.ReferencingOrdered, RegionType.Scotland, "You have declined the offer")]
        [InlineData(OfferStatus.ExpertNegotiating, null, RegionType.England, "Your expert is negotiating")]
        public void LandlordsStatus_ForAnAcceptableOffer_FollowsReferencing_ExceptInScotland(OfferStatus status, OfferTenancyStatus? tenancy, RegionType region, string expected)
        {
            var negotiation = new LandlordNegotiationModelV2
            {
                OfferStatus = status,
                OfferTenancyStatus = tenancy,
                Property = new LettingsPropertyModel { PropertyRegion = region },
            };

            Assert.Equal(expected, negotiation.OfferNegotiationStatus);
        }

        [Theory]
        [InlineData(null, false, "Your offer will only be formally accepted when your holding deposit and / or application has been processed")]
        [InlineData(OfferTenancyStatus.ReferencingOrdered, false, "Your offer will only be formally accepted when your reference application has been submitted and processed")]
        [InlineData(OfferTenancyStatus.InitialReferencing, true, "Your offer will only be formally accepted when your reference application has been submitted and processed")]
        public void TenantsStatus_ForAnAcceptableOffer_FollowsReferencing_ExceptInScotland(OfferTenancyStatus? tenancy, bool scottish, string expected)
        {
            Assert.Equal(expected, OfferStatus.Acceptable.TenantOfferNegotiationStatus(tenancy, scottish));
        }

        [Theory]
        [InlineData(OfferStatus.CounterOfferMade, "£250,000", "£250,000")]
        [InlineData(OfferStatus.CounterOfferMade, " ", "Declined - open to negotiation")]
        [InlineData(OfferStatus.Acceptable, "", "Your offer will only be formally accepted when our team have validated your offer. A member of the team will contact you shortly.")]
        [InlineData(OfferStatus.OfferMade, "£250,000", "")]
        public void SellerResponse_ShowsTheCounterOfferAmount_ElseItsWords(OfferStatus status, string amount, string expected)
        {
            Assert.Equal(expected, status.SellerResponse(null, amount));
        }

        [Theory]
        [InlineData(OfferStatus.Declined, "You have declined the offer")]
        [InlineData(OfferStatus.WithdrawCounterOffer, "You have withdrawn your counter offer")]
        [InlineData(OfferStatus.CounterOfferMade, null)]
        [InlineData(OfferStatus.Draft, null)]
        public void OfferResponse_ConfirmsTheUsersAnswer_NothingForAnOfferOrCounterOffer(OfferStatus status, string expected)
        {
            Assert.Equal(expected, new NegotiationHistoryOfferModel { OfferStatus = status }.OfferResponse);
        }

        /// <summary>
        /// The site settings the buyer's conveyancing text reads.
        /// </summary>
        public class SiteConfigValues : DispatchProxy
        {
            public bool ControlsConveyancing { get; set; }

            protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.Name switch
            {
                "get_ControlBuyerConveyancingOptions" => ControlsConveyancing,
                "get_ConveyancingSaleTeamPhoneNumber" => "0121 496 0004",
                "get_ConveyancingSaleTeamEmailAddress" => "conveyancing@homesales.example",
                _ => throw new NotSupportedException(targetMethod.Name),
            };
        }
    }
}
