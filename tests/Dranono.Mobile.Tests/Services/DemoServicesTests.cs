using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Appointments.Services.Demo;
using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Services.Demo;
using Refit;
using Xunit;

namespace Dranono.Mobile.Tests.Services
{
    /// <summary>
    /// The demo services on their demo data, for what the demo-mode screens don't show.
    /// </summary>
    public class DemoServicesTests
    {
        [Fact]
        public async Task SellersUpcomingAndRequestedAppointments_EachOpenAsTheSameAppointment()
        {
            var service = new AppointmentsDemoService();
            var lists = await Task.WhenAll(service.GetUpcomingAppointments(null), service.GetRequestedAppointments(null));
            var listed = lists.SelectMany(x => x.Content.Data.User.Appointments.Edges.Select(e => e.Node)).ToList();

            var details = await Task.WhenAll(listed.Select(x => service.GetAppointmentDetail(x.Id)));

            Assert.Equal(new[] { 8, 7, 6 }, listed.Select(x => x.Id));
            Assert.All(listed.Zip(details, (node, detail) => (node, detail: detail.Content.Data.User.Appointment)), x =>
            {
                Assert.Equal((x.node.Typename, x.node.StartTime, x.node.Status, x.node.Property.Id),
                    (x.detail.Typename, x.detail.StartTime, x.detail.Status, x.detail.Property.Id));
                Assert.Equal((x.node.Requester.UserId, x.node.Requester.Contact.Fullname), (x.detail.Viewer.UserId, x.detail.Viewer.Contact.Fullname));
                Assert.Equal(x.node.Responder.UserId, x.detail.Host.UserId);
            });
        }

        [Fact]
        public async Task OffersOnAProperty_AreThoseOnThatPropertyOnly_ByState()
        {
            var service = new OfferDemoService();

            var mine = (await service.GetOffers(8)).Content;
            var made = (await service.GetOffers(9)).Content;
            var none = (await service.GetOffers(5)).Content;

            Assert.Equal(2, Assert.Single(mine.OffersAwaitingAction).OfferId);
            Assert.Equal(1, Assert.Single(mine.OffersAwaitingResponse).OfferId);
            Assert.Empty(mine.OffersHistoryAccepted);
            Assert.Equal(3, Assert.Single(mine.OffersHistoryRejected).OfferId);
            Assert.Equal(4, Assert.Single(made.OffersAwaitingResponse).OfferId);
            Assert.Empty(none.OffersAwaitingAction.Concat(none.OffersAwaitingResponse).Concat(none.OffersHistoryAccepted).Concat(none.OffersHistoryRejected));
        }

        [Fact]
        public async Task SellersChoiceOfTheExpertToNegotiate_ShowsOnThatOffersHistoryUntilTakenBack()
        {
            var service = new SellerNegotiationDemoService();

            await service.ExpertNegotiate(new ExpertNegotiateRequestModel { OfferId = 1 });
            var expert = (await service.GetOffer("sale", 1)).Content;

            Assert.Equal((2, 5), (expert.OfferHistories.Count, expert.BuyerId));
            Assert.All(expert.OfferHistories, x => Assert.True(x.ExpertNegotiating));
            Assert.All((await service.GetOffer("sale", 3)).Content.OfferHistories, x => Assert.False(x.ExpertNegotiating));

            await service.NegotiatePersonally(new NegotiatePersonallyRequestModel { OfferId = 1 });

            Assert.All((await service.GetOffer("sale", 1)).Content.OfferHistories, x => Assert.False(x.ExpertNegotiating));
        }

        [Fact]
        public async Task WithdrawingACounterOffer_AnswersWithTheDemoModeError()
        {
            var response = await new SellerNegotiationDemoService().WithdrawCounterOffer(new WithdrawCounterOfferRequestModel { OfferId = 1 });

            Assert.False(response.IsSuccessStatusCode);
            var error = Assert.IsType<ApiException>(response.Error);
            Assert.Equal((HttpStatusCode.BadRequest, "This feature is not supported in demo mode."), (error.StatusCode, error.ReasonPhrase));
        }
    }
}
