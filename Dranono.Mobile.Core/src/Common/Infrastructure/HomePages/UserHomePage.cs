using System.Collections.Generic;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Core.Common.Infrastructure.HomePages
{
    public class UserHomePage
    {
        public string HomePageUrl { get; private set; }
        public AppUserType AppUser { get; private set; }
        public Dictionary<string, object> Data { get; private set; }
        public Dictionary<string, string> PresentationData { get; private set; }
        public System.Type ViewType { get; private set; }

        public UserHomePage(AppUserType appUser)
        {
            AppUser = appUser;
            SetUserHomepage();
        }

        private void SetUserHomepage()
        {
            // Every mapped case shares this single NoAddToBackStack entry as its presentation
            // data.
            var presentationData = new Dictionary<string, string>
            {
                {"NavigationMode", "NoAddToBackStack"}
            };

            switch(AppUser)
            {
                case AppUserType.Anonymous:
                case AppUserType.Buyer:
                case AppUserType.Landlord:
                    HomePageUrl = "pba://buyersHomePage";
                    ViewType = typeof(BuyersHomeViewModel);
                    PresentationData = presentationData;
                    break;
                case AppUserType.Seller:
                case AppUserType.Multiple:
                case AppUserType.Tenant:
                    HomePageUrl = "pba://performanceReport";
                    ViewType = typeof(PerformanceReportViewModel);
                    // Only this case sets Data; the other cases leave it null.
                    Data = new Dictionary<string, object>
                    {
                        {"IsHomepage", true}
                    };
                    PresentationData = presentationData;
                    break;
                case AppUserType.Hop:
                    HomePageUrl = "pba://onboarding";
                    ViewType = typeof(OnboardingViewModel);
                    PresentationData = presentationData;
                    break;
                case AppUserType.Vendor:
                case AppUserType.Agent:
                // Vendor, Agent and any other value leave every property except AppUser null, so
                // callers get a null HomePageUrl and ViewType.
                default:
                    break;
            }
        }
    }
}
