/*
 * UpdateConfig takes site config as JSON, flagged QA or not, and returns a bool; GetCurrentConfig
 * returns the present config as text.
 */
namespace Dranono.Mobile.Services.SiteConfig.Interfaces
{
    public interface ISiteConfigUpdater
    {
        bool UpdateConfig(string jsonValue, bool isQAConfig);
        string GetCurrentConfig();
    }
}
