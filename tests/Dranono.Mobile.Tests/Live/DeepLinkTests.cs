using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Droid;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Links handed to the app as Android's intent does: while it runs (the console's "intent")
    /// each parser's link reaches its screen, and an unknown one leaves the screen as it is.
    /// </summary>
    public class DeepLinkTests : IClassFixture<BackendServer>
    {
        private const string Site = "https://www.estate-agency-uk.example/";

        private readonly BackendServer _backend;

        public DeepLinkTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void LinksWhileTheAppRuns_ReachTheirScreens()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(
                "intent " + Site + "property-for-sale/3-bed-house-6001",
                "intent " + Site + "messages/thread-1",
                "intent " + Site + "appointment#!edit?EventId=7001",
                "intent " + Site + "book-viewing/?propertyId=5001",
                "intent " + Site + "book-your-free-valuation/",
                "intent " + Site + "search",
                "intent " + Site + "no-such-page");

            var shown = Regex.Matches(output, @"\$ intent .*\n(?:(?!== ).*\n)*== (\w+) ==").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "PropertyDetailsViewModel", "LoginViewModel", "AppointmentDetailsViewModel", "NativeWebViewModel", "NativeWebViewModel", "PropertySearchViewModel", "PropertySearchViewModel" }, shown);
            Assert.Contains("NextNavigationUrl: pba://messagingchat/loginrequired", output);
            Assert.Contains("AppointmentId: 7001", output);
            Assert.Contains("[web view] loads https://www.homesales.example/book-viewing/date-and-time/5001?", output);
            Assert.Contains("[web view] loads https://www.homesales.example/valuation-reason?", output);
        }
    }

    /// <summary>
    /// The intent's parts in-process: a start-up link is kept for the home page, which follows it;
    /// a link without a path is ignored; one that can't be read is reported.
    /// </summary>
    [Collection(InProcess.Name)]
    public class DeepLinkRulesTests
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly Dranono.Mobile.ConsoleHost.ConsolePresenter _presenter;

        public DeepLinkRulesTests()
        {
            _presenter = InProcess.Build(_output);
        }

        [Fact]
        public async Task AStartUpLink_IsFollowedWhenTheHomePageAppears()
        {
            IntentHandler.ParseAndroidDeepLink("https://www.estate-agency-uk.example/search", true);
            var redirection = Mvx.IoCProvider.Resolve<IRedirectionService>();
            Assert.True(redirection.IsStartupLink);
            Assert.Null(redirection.AppUrlAndData.AppUrl);

            // Any home page follows it; the onboarding page loads nothing from the server.
            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate<OnboardingViewModel>();
            for (var i = 0; i < 100 && !(_presenter.Stack.LastOrDefault() is PropertySearchViewModel); i++)
                Thread.Sleep(50);

            Assert.IsType<PropertySearchViewModel>(_presenter.Stack.Last());
            Assert.False(redirection.IsStartupLink);
        }

        [Theory]
        [InlineData("tel:01214960000", "")]
        [InlineData("not a link", "[toast] Unable to load URL link")]
        public void ALinkWithoutAPath_IsIgnored_AndOneThatCantBeRead_IsReported(string link, string shown)
        {
            IntentHandler.ParseAndroidDeepLink(link, false);

            Assert.Null(Mvx.IoCProvider.Resolve<IRedirectionService>().AppUrlAndData);
            Assert.Equal(shown, _output.ToString().Trim());
        }
    }
}
