using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Host
{
    /// <summary>
    /// The start: the console host does the Android host's part and shows the first screen.
    /// </summary>
    public class StartTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public StartTests(BackendServer backend)
        {
            _backend = backend;
        }

        [Fact]
        public void Start_ShowsTheLoggedOutHomePageInsideTheMainScreen()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("show");

            Assert.Contains("> MainViewModel", output);
            Assert.Contains("> HomeViewModel", output);
            var screen = App.LastScreen(output);
            Assert.StartsWith("== BuyersHomeViewModel ==", screen);
            Assert.Contains("IsUserLoggedIn: False", screen);
        }

        [Fact]
        public void Screens_AreUsedBySetRunAndBack()
        {
            using var app = new App(_backend.Url);

            var output = app.Run("run NavigateToLoginCommand", "set Username someone", "back");

            Assert.Contains("== LoginViewModel ==", output);
            Assert.Contains("Username: someone", output);
            Assert.StartsWith("== BuyersHomeViewModel ==", App.LastScreen(output));
        }

        [Fact]
        public void Start_WithoutTheBackEnd_EndsOnTheHaltedScreen()
        {
            using var app = new App("http://127.0.0.1:1");

            var screen = App.LastScreen(app.Run());

            Assert.StartsWith("== InitializationHaltedViewModel ==", screen);
            Assert.Contains("EndReason: AppConfigFetchError", screen);
            Assert.Contains("can’t reach Dranono HQ", screen);
        }

        [Fact]
        public void Start_BelowTheMinimumVersion_AsksForAnUpdate()
        {
            using var backend = new BackendServer(("ConfigOverrides__MinimumVersion", "99.0.0"));
            using var app = new App(backend.Url);

            var screen = App.LastScreen(app.Run());

            Assert.StartsWith("== InitializationHaltedViewModel ==", screen);
            Assert.Contains("EndReason: AppBelowMinimumVersion", screen);
            Assert.Contains("HideUpdateButton: False", screen);
        }
    }
}
