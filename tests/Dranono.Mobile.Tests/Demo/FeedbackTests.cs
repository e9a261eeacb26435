using System;
using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode, Feedback from the side menu: the feedback on my property and its details, and the
    /// viewings I attended, which await my feedback until I leave or decline it.
    /// </summary>
    public class FeedbackTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public FeedbackTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void Feedback_ShowsTheFeedbackOnMyPropertyAndItsDetails()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowFeedbackCommand", "run FeedbackDetailsCommand");

            Shows(After(output, "run ShowFeedbackCommand", -1), "== FeedbackMyPropertyViewModel == (tab 0 of FeedbackListViewModel",
                "Feedback (4):", "FeedbackFrom=Comments from Alex Morgan:", "Comments=Great viewing on a great property.",
                "StatusPill={Text=Received, Color=Green}", "TotalFeedbackReceived: 4");
            Assert.StartsWith("== FeedbackDetailsViewModel ==", App.LastScreen(output));
            Shows(App.LastScreen(output), "PresentationScore: 4", "SuitabilityScore: 4", "PriceScoreTitle: Excellent");
        }

        [Fact]
        public void DecliningFeedback_RemovesTheViewingFromThoseAwaitingFeedback()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo(OnGivenTab("run Feedback[2].NoLeaveFeedBackCommand", "show"));

            Assert.Contains("StatusPill={Text=Awaiting, Color=Purple}", After(output, "set SelectedTabIndex 1", -1));
            Assert.Contains("[snackbar] You chose not to leave feedback for this viewing", output);
            var given = App.LastScreen(output);
            Assert.StartsWith("== FeedbackGivenViewModel ==", given);
            Shows(given, "FeedbackFrom=You didn’t provide feedback for this viewing", "StatusPill={Text=Not provided, Color=White}");
            Assert.DoesNotContain("Text=Awaiting", given);
        }

        [Fact]
        public void LeavingFeedback_TakesAllThreeRatings_ThenGoesNoFurtherInDemoMode()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo(OnGivenTab("run Feedback[2].YesLeaveFeedBackCommand",
                "set PresentationRating 4", "set SuitabilityRating 5", "set PriceRating 3", "run ContinueCommand", "back"));

            Shows(After(output, "run Feedback[2].YesLeaveFeedBackCommand", -1), "== LeaveFeedbackViewModel ==", "Address: 34 Sample Close, Solihull, B00 0BB");
            Assert.Contains("CanContinue: False", After(output, "set SuitabilityRating 5", -1));
            Assert.Contains("CanContinue: True", After(output, "set PriceRating 3", -1));
            Assert.Contains("[alert] Error: This functionality is not supported in demo mode.", After(output, "run ContinueCommand", -1));
            var given = App.LastScreen(output);
            Assert.StartsWith("== FeedbackGivenViewModel ==", given);
            Assert.Contains("StatusPill={Text=Awaiting, Color=Purple}", given);
        }

        /// <summary>
        /// Feedback from the side menu, its tab "Feedback I've given", then the lines.
        /// </summary>
        private static string[] OnGivenTab(params string[] lines)
            => new[] { "menu", "run ShowFeedbackCommand", "set SelectedTabIndex 1" }.Concat(lines).ToArray();
    }
}
