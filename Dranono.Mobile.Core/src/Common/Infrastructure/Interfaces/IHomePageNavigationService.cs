/*
 * Sets up and navigates to the user's home page, with a separate entry point for startup;
 * CurrentUserHomePage holds the page that was chosen.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure.HomePages;

namespace Dranono.Mobile.Core.Common.Infrastructure.Interfaces
{
    public interface IHomePageNavigationService
    {
        void SetupUserHomePage();
        Task NavigateToHome();
        Task NavigateToHomeOnStartup();
        UserHomePage CurrentUserHomePage { get; set; }
    }
}
