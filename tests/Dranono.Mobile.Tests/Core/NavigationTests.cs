using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Core
{
    /// <summary>
    /// The app's NavigationService: the log-in a screen or route asks for first, with the way on
    /// handed to the login screen, and the screens demo mode lets through.
    /// </summary>
    [Collection(InProcess.Name)]
    public class NavigationTests
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly ConsolePresenter _presenter;
        private readonly INavigationService _navigation;

        public NavigationTests()
        {
            _presenter = InProcess.Build(_output);
            AuthenticationHelper.Reset();
            _navigation = Mvx.IoCProvider.Resolve<INavigationService>();
        }

        [Fact]
        public async Task LoggedOut_AScreenThatNeedsLogin_OpensLoginWithItsNameAndData()
        {
            var data = new Dictionary<string, object> { { "Tab", 2 } };

            await _navigation.Navigate<AccountHomeViewModel>(data);

            var login = Assert.IsType<LoginViewModel>(Assert.Single(_presenter.Stack));
            Assert.Equal("pba://xf/AccountHomeViewModel", login.NextNavigationUrl);
            Assert.Same(data, login.PassThroughData);
            Assert.Equal(2, login.PassThroughData["Tab"]);
            Assert.False(login.SuppressRegister);
        }

        [Fact]
        public async Task LoggedOut_AnEarlierDestination_IsKept()
        {
            await _navigation.Navigate<AccountHomeViewModel>(new Dictionary<string, object> { { "NextNavigationUrl", "pba://xf/ChangePriceViewModel" } });

            var login = Assert.IsType<LoginViewModel>(Assert.Single(_presenter.Stack));
            Assert.Equal("pba://xf/ChangePriceViewModel", login.NextNavigationUrl);
            Assert.Null(login.PassThroughData);
        }

        [Theory]
        [InlineData("pba://messagingchat/loginrequired", true)]
        [InlineData("pba://messagingchat/LoginRequired", true)]
        [InlineData("pba://propertysearch", false)]
        public async Task LoggedOut_ARouteEndingInLoginRequired_OpensLoginWithTheRoute(string url, bool needsLogin)
        {
            await _navigation.Navigate(url);

            var shown = Assert.Single(_presenter.Stack);
            if (needsLogin)
                Assert.Equal(url, Assert.IsType<LoginViewModel>(shown).NextNavigationUrl);
            else
                Assert.IsType<PropertySearchViewModel>(shown);
        }

        [Fact]
        public async Task DemoMode_LetsThroughOnlyItsRoutes()
        {
            DemoModeHelper.ToggleDemoMode(this, true);
            try
            {
                await _navigation.Navigate("pba://messagingchat/loginrequired");
                Assert.Empty(_presenter.Stack);
                Assert.Contains("[alert] Error: This functionality is not supported in demo mode.", _output.ToString());

                await _navigation.Navigate("pba://propertysearch");
                Assert.IsType<PropertySearchViewModel>(_presenter.Stack.Single());
            }
            finally
            {
                DemoModeHelper.ToggleDemoMode(this, false);
            }
        }
    }
}
