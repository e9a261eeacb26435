using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Live.OffersTests;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: the feedback after viewings of a seller's property, and the buyer leaving or
    /// declining feedback, which the seller then sees.
    /// </summary>
    public class FeedbackTests (BackendServer backend) : IClassFixture<BackendServer>
    {
        [Fact]
        public void Seller_SeesTheFeedbackOnTheirProperty_ItsDetailsAndTheScores()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("sam.seller@example.com", "Seller-Pass-1", "menu", "run ShowFeedbackCommand",
                "run FeedbackItemDetailsCommand Feedback[2]", "back", "run FeedbackDetailsCommand"));

            var list = After(output, "run ShowFeedbackCommand");
            Assert.Contains("Address: 12 Example Road , Birmingham, B1 1AA", list);
            Assert.Contains("FeedbackFrom=Comments from Bea Buyer:", list);
            Assert.Contains("TotalFeedbackReceived: 1", list);
            var item = After(output, "run FeedbackItemDetailsCommand Feedback[2]");
            Assert.Contains("Comments: Lovely garden; the kitchen needs some work.", item);
            Assert.Contains("PresentationScoreTitle: Good", item);
            var details = App.LastScreen(output);
            Assert.StartsWith("== FeedbackDetailsViewModel ==", details);
            Assert.Contains("FeedbackSummary: TotalFeedbackAwaiting=", details);
            Assert.Contains("AveragePresentationRating=4, AverageSuitabilityRating=3, AveragePriceRating=3", details);
        }

        /// <summary>
        /// The comments entry, left empty, keeps its button off and sending does nothing; with a
        /// comment the feedback is sent, good ratings end on the thank-you screen, and the seller
        /// then reads it.
        /// </summary>
        [Fact]
        public void Buyer_LeavesFeedback_AndTheSellerSeesIt()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("bea.buyer@example.com", "Buyer-Pass-1", "menu", "run ShowFeedbackCommand", "set SelectedTabIndex 1",
                "run Feedback[4].YesLeaveFeedBackCommand", "set PresentationRating 4", "set SuitabilityRating 4", "set PriceRating 5", "run ContinueCommand",
                "run LeaveFeedbackCommand", "set Comments Bright rooms on a quiet road.", "run LeaveFeedbackCommand"));
            using var seller = new App(backend.Url);
            var sellers = App.LastScreen(seller.Run(Lines("pat.portfolio@example.com", "Portfolio-Pass-1", "menu", "run ShowFeedbackCommand")));

            Assert.Contains("FeedbackResponse={ViewingDate=", After(output, "set SelectedTabIndex 1"));
            var empty = After(output, "run LeaveFeedbackCommand");
            Assert.StartsWith("== LeaveFeedbackEntryViewModel ==", empty);
            Assert.Contains("CanContinue: False", empty);
            Assert.Contains("[snackbar] You have left feedback for this viewing.", output);
            Assert.StartsWith("== FeedbackConfirmedViewModel ==", App.LastScreen(output));
            Assert.Contains("Comments=Bright rooms on a quiet road.", sellers);
            Assert.Contains("FeedbackFrom=Comments from Bea Buyer:", sellers);
        }

        [Fact]
        public void Buyer_DeclinesToLeaveFeedback_WhichShowsAsNotProvided()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("bea.buyer@example.com", "Buyer-Pass-1", "menu", "run ShowFeedbackCommand", "set SelectedTabIndex 1",
                "run Feedback[2].NoLeaveFeedBackCommand"));

            Assert.Contains("[snackbar] You chose not to leave feedback for this viewing", output);
            Assert.Contains("[2] FeedbackFrom=You didn’t provide feedback for this viewing, ViewingDetails=Viewing attended on", App.LastScreen(output));
        }
    }
}
