using System;
using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: the offers on a seller's property and those a buyer made, from the stand-in's
    /// data file, and where opening one goes.
    /// </summary>
    public class OffersTests (BackendServer backend) : IClassFixture<BackendServer>
    {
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
        /// Of a seller's properties, OffersMyPropertyViewModel leaves out the valued one that is not
        /// yet live, so its picker offers the live and the sold one; the feedback screen offers the
        /// live and the valued one, and choosing the other shows its (empty) feedback.
        /// </summary>
        [Fact]
        public void SellerWithSeveralProperties_OffersOfferThePicker_TheFeedbackPickerSwitchesProperty()
        {
            using var app = new App(backend.Url);

            var output = app.Run(Lines("pat.portfolio@example.com", "Portfolio-Pass-1", "menu", "run ShowOffersCommand",
                "menu", "run ShowFeedbackCommand", "run SelectPropertyCommand", "run SelectPropertyCommand Items[2]"));

            var offers = After(output, "run ShowOffersCommand");
            Assert.Contains("PropertyId: 5002", offers);
            Assert.Contains("AllowPropertySelection: True", offers);
            Assert.Contains("Items (2):\n    [1] PropertyId=5002, Address=30 Sample Crescent, Birmingham, B15 2TT\n    [2] PropertyId=5003, Address=8 Trial Close, Solihull, B91 1QT",
                After(output, "run SelectPropertyCommand"));
            var feedback = App.LastScreen(output);
            Assert.Contains("PropertyId: 5003", feedback);
            Assert.Contains("ShowFeedbackPlaceHolder: True", feedback);
        }
    }
}
