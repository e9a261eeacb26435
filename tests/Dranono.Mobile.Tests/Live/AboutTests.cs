using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// About (its version, the website, app feedback) and the stories of the buyer's home page.
    /// </summary>
    public class AboutTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public AboutTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void About_ShowsTheVersion_AndFeedbackLeadsToTheStoreAndMail()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("menu", "run ShowAboutCommand", "run NavigateToWebsiteCommand",
                "run NavigateToFeedbackCommand", "Happy", "run NavigateToReviewCommand", "run NavigateToFeedbackCommand", "back",
                "run NavigateToFeedbackCommand", "Unhappy", "run NavigateToFeedbackCommand");

            Assert.Contains("== AboutViewModel ==\n  Version: 1.0.0\n", output);
            Assert.Contains("[opens] https://www.homesales.example/\n", output);
            Assert.Contains("> AppFeedbackHappyViewModel\n", output);
            Assert.Contains("[opens] https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_NAME\n", output);
            Assert.Contains("> AppFeedbackUnhappyViewModel\n", output);
            Assert.Equal(2, output.Split("[opens] mailto:app@homesales.example\n").Length - 1);
        }

        [Fact]
        public void AStory_OpensFromTheBuyersHomePage_AndPagesThrough()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("run NavigateToStoryCommand Stories[1]", "run PauseCommand", "run NextPageCommand", "run PreviousPageCommand", "run NextPageCommand", "run NextPageCommand");

            var texts = output.Split('\n').Where(l => l.StartsWith("  Text: ")).Select(l => l.Substring(8));
            Assert.Equal(new[] { "Buying a home with us", "Buying a home with us", "Search for homes, book viewings and make offers from the app.", "Buying a home with us", "Search for homes, book viewings and make offers from the app." }, texts);
            var home = App.LastScreen(output);
            Assert.StartsWith("== BuyersHomeViewModel ==", home);
            Assert.Contains("Title=Buying a home, IsViewed=True, IsComplete=True", home);
        }
    }
}
