/*
 * Holds the chosen back-end environment, optional credentials, a crash-reporting flag and a
 * request cookie. It can clone itself so that changes are made on a copy.
 */
using System;
using System.Net;
using System.Net.Http.Headers;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Interfaces;

namespace Dranono.Mobile.Core.Common.Infrastructure.Environment
{
    public class EnvironmentConfig : IEnvironmentReadOnlyConfig, ICloneable<EnvironmentConfig>
    {
        public EnvironmentConfig Clone()
        {
            // The clone is built through the constructor, so Cookie and the crash-reporting
            // default are re-derived from Environment before the copied values are set.
            return new EnvironmentConfig(this.Environment)
            {
                UKUsername = this.UKUsername == null ? null : string.Copy(this.UKUsername),
                UKPassword = this.UKPassword == null ? null : string.Copy(this.UKPassword),
                CrashReportingEnabled = this.CrashReportingEnabled
            };
        }

        /// <summary>
        /// Shared fallback used by the provider when no override is stored; it is built for
        /// Staging.
        /// </summary>
        public static IEnvironmentReadOnlyConfig Default = new EnvironmentConfig(PbEnvironment.Staging);

        public EnvironmentConfig(PbEnvironment environment)
        {
            this.Environment = environment;

            // Only PbUkStaging gets a cookie; for every other environment Cookie stays null.
            if (environment == PbEnvironment.PbUkStaging)
            {
                Cookie = "AzureAuthentication=1";
            }

            // Crash reporting starts enabled for every new instance.
            this.CrashReportingEnabled = true;
        }

        public string UKUsername { get; set; }

        public string UKPassword { get; set; }

        public PbEnvironment Environment { get; private set; }

        public bool CrashReportingEnabled { get; set; }

        public string Cookie { get; private set; }

    }
}
