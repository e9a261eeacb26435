using Dranono.Mobile.Core.DeepLinking.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    /// <summary>
    /// A web page shown over the current screen, given its Url and PageTitle as NativeWebViewModel
    /// is; closing it returns to the screen below.
    /// </summary>
    public class ModalWebViewModel : NativeWebViewModel
    {
        public ModalWebViewModel(ICacheStorageService cacheStorage, IDeepLinkingHandler deepLinkingHandler, IUserService userService, ITaskRunner taskRunner)
            : base(cacheStorage, deepLinkingHandler, userService, taskRunner)
        {
        }
    }
}
