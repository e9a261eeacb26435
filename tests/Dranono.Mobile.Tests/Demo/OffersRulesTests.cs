using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// The state an offer on my property shows: its status pill's text and colour.
    /// </summary>
    public class OffersRulesTests
    {
        [Theory]
        [InlineData(OfferStatus.New, "New offer", StatusPillViewModelColor.Purple)]
        [InlineData(OfferStatus.Rejected, "Declined", StatusPillViewModelColor.White)]
        [InlineData(OfferStatus.ProvisionallyAccepted, "Provisionally accepted", StatusPillViewModelColor.Grey)]
        [InlineData(OfferStatus.Accepted, "Accepted", StatusPillViewModelColor.Green)]
        [InlineData(OfferStatus.CounterOffer, "Counter-offer", StatusPillViewModelColor.White)]
        [InlineData(OfferStatus.ListingSuspended, "Withdrawn", StatusPillViewModelColor.Purple)]
        [InlineData(OfferStatus.Aborted, "", StatusPillViewModelColor.Invisible)]
        public void OfferOnMyProperty_ShowsTheStateOfItsStatus(OfferStatus status, string text, StatusPillViewModelColor color)
        {
            var pill = new PropertyOfferViewModel(new PropertyOfferModel { Status = status }).StatusPill;

            Assert.Equal(text, pill.Text);
            Assert.Equal(color, pill.Color);
        }
    }
}
