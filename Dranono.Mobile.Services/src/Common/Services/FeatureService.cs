/*
 * Answers feature checks by asking the feature object itself whether it is enabled.
 */
namespace Dranono.Mobile.Services.Common.Services
{
    public class FeatureService : Interfaces.IFeatureService
    {
        public bool IsFeatureEnabled(IAppFeature feature)
        {
            return feature.IsEnabled();
        }
    }
}
