using Dranono.Mobile.Core.Common.Infrastructure.HomePages;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Tests.Support;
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

    /// <summary>
    /// The asking price screen's warning, with the app's container as the host builds it.
    /// </summary>
    [Collection(InProcess.Name)]
    public class ChangePriceRulesTests
    {
        public ChangePriceRulesTests()
        {
            InProcess.Build();
        }

        /// <summary>
        /// A new price more than 10% above or below the current one shows the warning; a property
        /// without a current price never warns.
        /// </summary>
        [Theory]
        [InlineData(250000, 275000, false)]
        [InlineData(250000, 275001, true)]
        [InlineData(250000, 225000, false)]
        [InlineData(250000, 224999, true)]
        [InlineData(0, 400000, false)]
        public void NewPrice_WarnsWhenMoreThanTenPercentFromTheCurrent(int current, int price, bool warns)
        {
            var property = new PropertyModel(IoC.Container.Get<IWorkFlowStepTypeRulesService>()) { MarketingPrice = current };
            var screen = new ChangePriceViewModel { SelectedProperty = property, NewPrice = price };

            Assert.Equal(warns, screen.DisplayWarning);
        }
    }
}
