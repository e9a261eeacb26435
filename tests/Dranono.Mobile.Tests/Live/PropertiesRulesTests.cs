using Dranono.Mobile.Core.Common.Infrastructure.HomePages;
using Dranono.Mobile.Services.Common.Enums;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// The rules a seller's home page rests on.
    /// </summary>
    public class PropertiesRulesTests
    {
        /// <summary>
        /// The user types HomePageNavigationService works out: a seller with one live property or
        /// with several (at least one live) gets the performance report, a user without a property
        /// the buyers' home; AppStart has no home page of its own.
        /// </summary>
        [Theory]
        [InlineData(AppUserType.Single, "pba://performanceReport")]
        [InlineData(AppUserType.Multiple, "pba://performanceReport")]
        [InlineData(AppUserType.NoProperty, "pba://buyersHomePage")]
        [InlineData(AppUserType.NotRegistered, "pba://buyersHomePage")]
        [InlineData(AppUserType.Onboarding, "pba://onboarding")]
        [InlineData(AppUserType.AppStart, null)]
        public void HomePage_ByUserType(AppUserType userType, string url)
        {
            Assert.Equal(url, new UserHomePage(userType).HomePageUrl);
        }
    }
}
