/*
 * Declares how the app's environment settings are initialized, overridden, updated and reset, and
 * how callers check whether an override is allowed or set. The settings are read through
 * IEnvironmentReadOnlyConfig, which holds a username and password, the PbEnvironment, the
 * crash-reporting flag and a cookie.
 */
using Dranono.Mobile.Services;

namespace Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces
{
    public interface IEnvironmentConfigProvider
    {
        void Initialize();
        void SetEnvironment(IEnvironmentReadOnlyConfig config);
        void UpdateEnvironment(bool? crashReportsEnabled);
        void ResetEnvironment();
        
        IEnvironmentReadOnlyConfig Config { get; }
        bool IsEnvironmentOverrideSet();
        bool IsEnvironmentOverrideAllowed();
    }

    public interface IEnvironmentReadOnlyConfig
    {
        string UKUsername { get; }
        string UKPassword { get; }
        PbEnvironment Environment { get; }        
        bool CrashReportingEnabled { get; }
        string Cookie { get; }
    }
}
