using System.Collections.Generic;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Core.WebViews;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Core
{
    /// <summary>
    /// The deep-link handler as the home page (a link the app was opened with) and the web view
    /// (a link tapped in a page) use it: the route a link leads to and the data its parser reads.
    /// </summary>
    [Collection(InProcess.Name)]
    public class DeepLinkingTests
    {
        private const string Site = "https://www.estate-agency-uk.example/";
        private readonly IDeepLinkingHandler _handler;

        public DeepLinkingTests()
        {
            InProcess.Build();
            _handler = IoC.Container.Get<IDeepLinkingHandler>();
        }

        [Theory]
        [InlineData(Site + "property-for-sale/3-bed-house-98765", "pba://listingDetails", "PropertyId", 98765)]
        [InlineData(Site + "property-for-sale/3-bed-house-98765?app", "pba://listingDetails", "PropertyId", 98765)]
        [InlineData(Site + "Messages/5c2b381a", "pba://messagingchat/loginrequired", "ThreadId", "5c2b381a")]
        [InlineData(Site + "appointment#!edit?EventId=42", "pba://appointmentDetails", "AppointmentId", 42)]
        [InlineData(Site + "seller#!manageOffers?tab=1", "pba://offersListTabs", null, null)]
        [InlineData("tel:01234567890", "tel:", "ParsedValue", "01234567890")]
        [InlineData("mailto:someone@mail.example", "mailto:", "ParsedValue", "someone@mail.example")]
        public void ALink_LeadsToItsRoute_WithTheDataItCarries(string url, string route, string key, object value)
        {
            var link = _handler.GetAppUrlAndData(url, true);

            Assert.Equal(route, link.AppUrl);
            if (key == null)
                Assert.Empty(link.Data);
            else
                Assert.Equal(value, link.Data[key]);
        }

        [Fact]
        public void ALinkWithinAPage_KeepsItsPathsAndQuery()
        {
            var link = _handler.GetAppUrlAndData(Site + "properties/tell-me-more/step-2/?utm_source=mail&id=7");

            Assert.Equal(("pba://properties/", "tell-me-more", "step-2"), (link.AppUrl, link.Path, link.SubPath));
            Assert.Equal(new Dictionary<string, string> { { "utm_source", "mail" }, { "id", "7" } }, link.Parameters);
        }

        [Fact]
        public void BookingLinks_OpenTheWebsitesPage_InTheWebViewWhenTheAppIsOpenedWithThem()
        {
            var urls = IoC.Container.Get<IUrlProvider>();

            var valuation = _handler.GetAppUrlAndData(Site + "book-your-free-valuation/", true);
            var viewing = _handler.GetAppUrlAndData(Site + "book-viewing/?propertyId=123", true);
            var tapped = _handler.GetAppUrlAndData(Site + "book-viewing/?propertyId=123", false);
            var withoutId = _handler.GetAppUrlAndData(Site + "book-viewing/?propertyId=x12", true);

            Assert.Equal(("pba://nativeWebView", urls.WebsiteBookValuation, WebViewFlow.BookValuation),
                (valuation.AppUrl, valuation.Data["Url"], valuation.Data["WebViewFlowType"]));
            Assert.Equal(("pba://nativeWebView", urls.BookViewing(123)), (viewing.AppUrl, viewing.Data["Url"]));
            Assert.Equal("pba://bookViewing", tapped.AppUrl);
            Assert.Equal(Site + "book-viewing/?propertyId=x12", withoutId.Data["Url"]);
        }

        [Theory]
        [InlineData(Site + "about-us/")]
        [InlineData(Site + "seller#!unknown")]
        [InlineData("https://www.estate-agency-uk.example")]
        [InlineData("ftp://files.example/listing/1")]
        public void ALinkWithoutARoute_GivesNothing(string url)
        {
            Assert.Null(_handler.GetAppUrlAndData(url, true));
        }

        [Theory]
        [InlineData(Site + "listing/garden-flat")]
        [InlineData(Site + "messages/")]
        [InlineData(Site + "appointment#!edit?EventId=next")]
        public void ALinkWithoutTheIdItsScreenNeeds_CannotBeParsed(string url)
        {
            Assert.Throws<UrlParseException>(() => _handler.GetAppUrlAndData(url, true));
        }

        [Theory]
        [InlineData(Site + "sell", false, false)]
        [InlineData("https://commerce.estate-agency.example/basket", false, false)]
        [InlineData("https://shop.estate-agency.example/basket", true, false)]
        [InlineData("https://www.paypal.com/checkout", true, true)]
        [InlineData("tel:01234567890", false, false)]
        public void TheWebView_TellsOtherSitesAndPaymentPagesFromTheAgencys(string url, bool otherSite, bool payment)
        {
            Assert.Equal((otherSite, payment), (_handler.IsWebNonPbLink(url), _handler.IsWebPbPaymentLinks(url)));
        }
    }
}
