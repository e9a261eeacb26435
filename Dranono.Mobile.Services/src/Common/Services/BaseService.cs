/*
 * Base for services that need the injected MvvmCross logger, which is kept for subclasses to use.
 */
using MvvmCross.Logging;

namespace Dranono.Mobile.Services.Common.Services
{
    public abstract class BaseService
    {
        protected readonly IMvxLog _Logger;

        public BaseService(IMvxLog mvxLog)
        {
            _Logger = mvxLog;
        }
    }
}
