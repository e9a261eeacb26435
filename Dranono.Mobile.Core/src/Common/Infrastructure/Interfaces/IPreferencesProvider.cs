/*
 * Stores and reads whether analytics are enabled, as a boolean preference.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Interfaces
{
    public interface IPreferencesProvider
    {
        void SetAnalyticsEnabled(bool value);
        bool GetAnalyticsEnabled();
    }
}
