using System;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Feedback.Enums;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Property.Models.Domain;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// The feedback state of a viewing, worked out from its feedback record, its date and whose
    /// property it is.
    /// </summary>
    public class FeedbackRulesTests
    {
        [Fact]
        public void ViewingWithoutFeedback_AwaitsItForFourteenDays()
        {
            Assert.Equal(FeedbackStatus.Awaiting, Viewing(id: null, daysAgo: 13).Status);
            Assert.Equal(FeedbackStatus.NotProvided, Viewing(id: null, daysAgo: 15).Status);
        }

        [Fact]
        public void DeclinedFeedback_IsNotProvided()
        {
            var viewing = Viewing(id: 7, daysAgo: 1);
            viewing.DeclinedToLeaveFeedback = true;

            Assert.Equal(FeedbackStatus.NotProvided, viewing.Status);
        }

        [Fact]
        public void FeedbackOnMyProperty_IsNewUntilRead_OnAnotherPropertyProvided()
        {
            var mine = Viewing(id: 3, daysAgo: 1, owner: AuthenticationHelper.LoggedInUser.Id);

            Assert.Equal(FeedbackStatus.New, mine.Status);
            mine.IsRead = true;
            Assert.Equal(FeedbackStatus.Provided, mine.Status);
            Assert.Equal(FeedbackStatus.Provided, Viewing(id: 4, daysAgo: 1).Status);
        }

        private static FeedbackResponseModel Viewing(int? id, int daysAgo, int? owner = null)
            => new FeedbackResponseModel
            {
                Id = id,
                ViewingDate = DateTime.UtcNow.AddDays(-daysAgo),
                Property = new SimplePropertyModel { Owner = owner.HasValue ? new UserModel { UserId = owner.Value } : null },
            };
    }
}
