/*
 * Answers whether a given IAppFeature is enabled, one feature per call.
 */
using Dranono.Mobile.Services.Common.Services;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IFeatureService
    {
        bool IsFeatureEnabled(IAppFeature feature);
    }
}
