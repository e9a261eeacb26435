using System;
using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: the offers on a seller's property and those a buyer made, from the stand-in's
    /// data file, and where opening one goes.
    /// </summary>
    public class OffersTests (BackendServer backend) : IClassFixture<BackendServer>
    {
        /// <summary>
        /// What the console printed after the line typed, up to the next line typed.
        /// </summary>
        internal static string After(string output, string line)
        {
            var at = output.IndexOf("$ " + line + "\n", StringComparison.Ordinal);
            if (at < 0)
                throw new InvalidOperationException($"'{line}' was not typed:\n{output}");
            var start = at + line.Length + 3;
            var next = output.IndexOf("\n$ ", start, StringComparison.Ordinal);
            return next < 0 ? output.Substring(start) : output.Substring(start, next - start);
        }

        internal static string[] Lines(string email, string password, params string[] lines) => LoginTests.Login(email, password).Concat(lines).ToArray();

        [Fact]
        public void Seller_SeesTheOffersOnTheirProperty_AndOpensOneInTheNegotiationPage()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("sam.seller@example.com", "Seller-Pass-1", "menu", "run ShowOffersCommand", "run SelectOfferCommand Offers[1]"));

            var offers = After(output, "run ShowOffersCommand");
            Assert.Contains("Offers (2):", offers);
            Assert.Contains("Id=8001, Amount=240000, Status=MyPropertyOpen", offers);
            Assert.Contains("OfferSummary=Received offer from Bea Buyer", offers);
            Assert.Contains("StatusPill={Text=New offer, Color=Purple}", offers);
            Assert.Contains("OfferSummary=Declined offer from Una Unvalidated", offers);
            var page = App.LastScreen(output);
            Assert.StartsWith("== NativeWebViewModel ==", page);
            Assert.Contains("Url: https://www.homesales.example/seller/offers#!sellerNegotiation?offerId=8001&webview=true", page);
        }

        [Fact]
        public void Buyer_SeesTheOffersTheyMade_AndOpensOneInTheManageOfferPage()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("bea.buyer@example.com", "Buyer-Pass-1", "menu", "run ShowOffersCommand", "set SelectedTabIndex 1", "run SelectOfferCommand Offers[1]"));

            var made = After(output, "set SelectedTabIndex 1");
            Assert.Contains("Offers (2):", made);
            Assert.Contains("Address=30 Sample Crescent , Birmingham, B15 2TT, Offer={Id=8003, Amount=305000", made);
            Assert.Contains("OfferStatusPill={Text=Counter-offer, Color=Purple}", made);
            Assert.Contains("OfferStatusPill={Text=Offer made, Color=Grey}", made);
            Assert.Contains("Url: https://www.homesales.example/offers/sales/manage-offer/buyer/8003?webview=true", App.LastScreen(output));
        }

        /// <summary>
        /// OffersMyPropertyViewModel leaves out a property too new to be live, so a seller of a
        /// live and a valued property is offered only the live one.
        /// </summary>
        [Fact]
        public void PropertyPicker_OfASellerWithTwoProperties_OffersOnlyTheLiveOne()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("pat.portfolio@example.com", "Portfolio-Pass-1", "menu", "run ShowOffersCommand", "run SelectPropertyCommand"));

            Assert.Contains("AllowPropertySelection: False", After(output, "run ShowOffersCommand"));
            var picker = App.LastScreen(output);
            Assert.StartsWith("== PropertySelectionListViewModel ==", picker);
            Assert.Contains("Items (1):\n    [1] PropertyId=5002, Address=30 Sample Crescent, Birmingham, B15 2TT", picker);
        }
    }
}
