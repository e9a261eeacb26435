using System.Globalization;
using ELDALIA.Mobile.PushNotifications.Contract.Helpers;
using Newtonsoft.Json;
using Xunit;

namespace Dranono.Mobile.Tests.Contracts
{
  public class NotificationMessageProviderTests
  {
    public NotificationMessageProviderTests()
    {
      CultureInfo.CurrentCulture = new CultureInfo("en-GB");
    }

    [Fact]
    public void OfferReceived_ShowsAmountAndBuyer()
    {
      var (title, message) = NotificationMessageProvider.GeTitleAndMessage("Offer",
        "{\"Version\":\"V2\",\"Subtype\":\"OfferMade\",\"Amount\":250000,\"OtherPartyFullName\":\"Jane Doe\"}");

      Assert.Equal("You've received a new offer!", title);
      Assert.Equal("Offer of £250,000 received from Jane Doe", message);
    }

    [Theory]
    [InlineData("OfferWithdrawn", "Offer has been withdrawn", "Offer of £1,500 withdrawn by Al")]
    [InlineData("OfferAccepted", "Your offer has been accepted!", "Offer of £1,500 accepted by Al")]
    [InlineData("OfferDeclined", "Your offer has been declined", "Offer of £1,500 declined by Al")]
    [InlineData("OfferUpdated", "You have an updated offer!", "Offer of £1,500 updated by Al")]
    [InlineData("OfferAcceptanceWithdrawn", "Offer acceptance withdrawn", "Al withdrew acceptance of your offer of £1,500")]
    public void OfferSubtypes_V2_HaveTheirOwnWording(string subtype, string expectedTitle, string expectedMessage)
    {
      var (title, message) = NotificationMessageProvider.GeTitleAndMessage("Offer",
        $"{{\"Version\":2,\"Subtype\":\"{subtype}\",\"Amount\":1500.4,\"OtherPartyFullName\":\"Al\"}}");

      Assert.Equal(expectedTitle, title);
      Assert.Equal(expectedMessage, message);
    }

    [Theory]
    [InlineData("Offer", "{\"Version\":1,\"Subtype\":\"OfferDeclined\"}", "Your offer has been declined.")]
    [InlineData("Offer", "{}", "You have a new offer!")]
    [InlineData("Viewing", "{\"Version\":1,\"Subtype\":\"ViewingCancelled\"}", "One of your viewings has been cancelled.")]
    [InlineData("Viewing", "{}", "You need to confirm availability for a requested viewing")]
    [InlineData("Feedback", "{\"Version\":1}", "You have new feedback to review!")]
    [InlineData("Message", "{\"SenderFullName\":\"Bob\"}", "New message from Bob")]
    [InlineData("Valuation", "{\"Version\":1}", "Your LPE has prepared your valuation report")]
    [InlineData("PBPlusEnergy", "{}", "Get a better energy deal with ELDALIA+")]
    public void OlderOrMissingVersion_GivesFixedMessageWithoutTitle(string type, string json, string expectedMessage)
    {
      var (title, message) = NotificationMessageProvider.GeTitleAndMessage(type, json);

      Assert.Equal(string.Empty, title);
      Assert.Equal(expectedMessage, message);
    }

    [Theory]
    [InlineData("ViewingToBeConfirmed", "2024-07-05T13:00:00", "This viewing is awaiting confirmation", "Viewing requested by Sam on Friday, 05 July at 14:00")]
    [InlineData("ViewingArranged", "2024-01-05T13:00:00", "Your viewing is confirmed!", "For Friday, 05 January at 13:00 with Sam")]
    [InlineData("ViewingConfirmed", "2024-07-05T13:00:00Z", "Your viewing is confirmed!", "For Friday, 05 July at 14:00 with Sam")]
    [InlineData("ViewingCancelled", "2024-07-05T13:00:00", "Your viewing has been cancelled", "For Friday, 05 July at 14:00 with Sam")]
    [InlineData("ViewingOutcomeRequired", "2024-07-05T13:00:00", "Feedback required", "Let the seller know how your viewing went on Friday, 05 July at 14:00")]
    [InlineData("ViewingRearranged", "2024-07-05T13:00:00", "Your viewing has been rescheduled", "By Sam new date and time requested: Friday, 05 July at 14:00")]
    public void ViewingSubtypes_V2_ShowLondonTime(string subtype, string date, string expectedTitle, string expectedMessage)
    {
      var json = JsonConvert.SerializeObject(new { Version = "V2", Subtype = subtype, ViewingDate = date, OtherPartyFullName = "Sam" });

      var (title, message) = NotificationMessageProvider.GeTitleAndMessage("Viewing", json);

      Assert.Equal(expectedTitle, title);
      Assert.Equal(expectedMessage, message);
    }

    [Theory]
    [InlineData("Message", "{\"Version\":2,\"SenderFullName\":\"Bob\",\"ShortMessage\":\"Hi\"}", "New message from Bob", "Hi")]
    [InlineData("Feedback", "{\"Version\":2,\"ReviewerFullName\":\"Eve\",\"ShortReview\":\"Lovely\"}", "Feedback received from Eve", "Lovely")]
    [InlineData("Valuation", "{\"Version\":2,\"RecommendedPrice\":325000.6}", "Your valuation report is ready to view", "Your property recommended asking price is £325,001. View your report for more details")]
    [InlineData("PBPlusEnergy", "{\"Message\":\"Switch now\"}", "", "Switch now")]
    public void OtherKinds_V2_UseTheirPayload(string type, string json, string expectedTitle, string expectedMessage)
    {
      var (title, message) = NotificationMessageProvider.GeTitleAndMessage(type, json);

      Assert.Equal(expectedTitle, title);
      Assert.Equal(expectedMessage, message);
    }

    [Fact]
    public void MissingTextField_V2_GivesNullMessage()
    {
      var (title, message) = NotificationMessageProvider.GeTitleAndMessage("Feedback", "{\"Version\":2,\"ReviewerFullName\":\"Eve\"}");

      Assert.Equal("Feedback received from Eve", title);
      Assert.Null(message);
    }

    [Theory]
    [InlineData("offer")]
    [InlineData("Energy")]
    public void UnknownType_GivesEmptyTextsWithoutReadingJson(string type)
    {
      Assert.Equal((string.Empty, string.Empty), NotificationMessageProvider.GeTitleAndMessage(type, "not json"));
    }

    [Fact]
    public void MalformedJson_ForKnownType_Throws()
    {
      Assert.ThrowsAny<JsonException>(() => NotificationMessageProvider.GeTitleAndMessage("Offer", "{not json"));
    }

    [Fact]
    public void NullPayload_ForKnownType_Throws()
    {
      Assert.Throws<System.NullReferenceException>(() => NotificationMessageProvider.GeTitleAndMessage("Message", "null"));
    }
  }
}
