using MvvmCross;
using MvvmCross.IoC;
using Dranono.Mobile.Shared.Common.DataValidation;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;
using Dranono.Mobile.Shared.Common.Managers;
using Dranono.Mobile.Shared.Common.Managers.Interfaces;

namespace Dranono.Mobile.Shared
{
    /// <summary>
    /// Registers the shared services; the host calls it after Core's and Services' modules.
    /// </summary>
    public static class IoCModule
    {
        public static void LazyRegisterSingletons()
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPhoneNumberValidationService, PhoneNumberValidationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPostcodeValidatorService, PostcodeValidatorService>();
        }

        /// <summary>
        /// Each list page gets a page state manager of its own.
        /// </summary>
        public static void RegisterInstance()
        {
            Mvx.IoCProvider.RegisterType<IPageStateManager, PageStateManager>();
        }
    }
}
