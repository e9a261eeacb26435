using System;
using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode, Offers from the side menu: the offers received on my property and the offers I
    /// made, with their amounts and states.
    /// </summary>
    public class OffersTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public OffersTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void Offers_ShowsTheOffersOnMyPropertyAndTheOffersIMade()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowOffersCommand", "set SelectedTabIndex 1");

            Assert.Contains("== OffersMyPropertyViewModel == (tab 0 of OffersListTabsViewModel", output);
            Assert.Contains("Offers (3):", output);
            Assert.Contains("OfferSummary=Received offer from Owen Reed", Row(output, "Amount=250000"));
            Assert.Contains("StatusPill={Text=New offer, Color=Purple}", Row(output, "Amount=250000"));
            Assert.Contains("StatusPill={Text=Declined, Color=White}", Row(output, "Amount=248000"));
            Assert.Contains("StatusPill={Text=Provisionally accepted, Color=Grey}", Row(output, "Amount=252000"));
            var made = App.LastScreen(output);
            Assert.StartsWith("== OffersMadeViewModel == (tab 1 of OffersListTabsViewModel", made);
            Assert.Contains("Address=34 Sample Close, Solihull, B00 0BB", Row(made, "Amount=337000"));
            Assert.Contains("OfferSummary=Offer accepted by Nora Vale", Row(made, "Amount=337000"));
            Assert.Contains("OfferStatusPill={Text=Accepted, Color=Green}", Row(made, "Amount=337000"));
        }

        [Fact]
        public void SelectingAnOffer_IsNotSupportedInDemoMode()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowOffersCommand", "run SelectOfferCommand Offers[1]");

            Assert.Contains("[alert] Error: This functionality is not supported in demo mode.", output);
            Assert.StartsWith("== OffersMyPropertyViewModel ==", App.LastScreen(output));
        }

        /// <summary>
        /// The last list row shown that holds the text.
        /// </summary>
        private static string Row(string output, string text)
            => output.Split('\n').Last(line => line.TrimStart().StartsWith("[", StringComparison.Ordinal) && line.Contains(text));
    }
}
