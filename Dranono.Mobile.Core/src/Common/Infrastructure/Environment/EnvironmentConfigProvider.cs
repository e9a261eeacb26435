/*
 * Chooses, stores and serves the active environment configuration. Initialize loads an override
 * from pbenv.dat, or falls back to EnvironmentConfig.Default. SetEnvironment, UpdateEnvironment
 * and ResetEnvironment write or delete that file and replace Config. A static flag records that
 * Initialize has run, and the members guarded by EnsureEnvironmentInitialised throw until then.
 * The provider also turns the stored credentials into a URL prefix or a Basic authorization
 * header, and exposes the configured cookie.
 */
using System;
using System.Net.Http.Headers;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Services;
using System.Text;
using Dranono.Mobile.Services.Common.Interfaces;

namespace Dranono.Mobile.Core.Common.Infrastructure.Environment
{
    public class EnvironmentConfigProvider : IEnvironmentConfigProvider, IEnvironmentSupportProvider
    {
        private readonly static string EnvFileName = "pbenv.dat";

        /// <summary>
        /// Set to true here and never changed in this class, so the override paths are always
        /// taken.
        /// </summary>
        private readonly static bool EnvironmentOverrideAllowed = true;

        /// <summary>
        /// Static, so the flag is shared by every instance, while Config belongs to each instance.
        /// </summary>
        private volatile static bool _initialised;

        private readonly IInternalFileStorageUtil _fileStorageUtil;

        public EnvironmentConfigProvider(IInternalFileStorageUtil fileStorageUtil)
        {
            _fileStorageUtil = fileStorageUtil;
        }

        /// <summary>
        /// Static read of a stored override for callers without a provider instance. Unlike
        /// Initialize, any exception while reading or deserialising is swallowed and gives null.
        /// </summary>
        public static IEnvironmentReadOnlyConfig GetEnvironmentOverride(IInternalFileStorageUtil fileStorageUtil)
        {
            if (!EnvironmentOverrideAllowed)
            {
                return null;
            }

            try
            {
                if (fileStorageUtil.FileExists(EnvFileName))
                {
                    return fileStorageUtil.FileToObj<EnvironmentConfig>(EnvFileName);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void EnsureEnvironmentInitialised()
        {
            if (!_initialised)
            {
                throw new InvalidOperationException($"An attempt was made to access Environment Config before it was initialised");
            }
        }

        public void Initialize()
        {
            if (!IsEnvironmentOverrideAllowed())
            {
                ResetEnvironment();
            }
            else if (Config == null)
            {
                if (_fileStorageUtil.FileExists(EnvFileName))
                {
                    var envConfig = _fileStorageUtil.FileToObj<EnvironmentConfig>(EnvFileName);

                    this.Config = envConfig;
                }
                else
                {
                    this.Config = EnvironmentConfig.Default;
                }
            }

            // Set last, so the guarded members pass only after Config has been assigned.
            EnvironmentConfigProvider._initialised = true;
        }

        /// <summary>
        /// A null config is ignored. The file is written before Config is replaced, so a failed
        /// write leaves the current config in place.
        /// </summary>
        public void SetEnvironment(IEnvironmentReadOnlyConfig config)
        {
            if (config != null && IsEnvironmentOverrideAllowed())
            {
                _fileStorageUtil.ObjToFile(EnvFileName, config);
                this.Config = config;
            }           
        }

        /// <summary>
        /// Guarded; throws InvalidOperationException before Initialize. Nothing changes unless a
        /// value is passed.
        /// </summary>
        public void UpdateEnvironment(bool? enableCrashingReports = null)
        {
            EnsureEnvironmentInitialised();
            
            if (enableCrashingReports.HasValue && IsEnvironmentOverrideAllowed())
            {
                // Changes go onto a clone, so the shared Default object is never modified. The
                // cast throws if Config does not implement ICloneable<EnvironmentConfig>.
                var envConfigClone = ((ICloneable<EnvironmentConfig>)this.Config).Clone();

                if (enableCrashingReports.HasValue)
                {
                    envConfigClone.CrashReportingEnabled = enableCrashingReports.Value;
                }

                _fileStorageUtil.ObjToFile(EnvFileName, envConfigClone);
                this.Config = envConfigClone;
            }
        }

        /// <summary>
        /// Deletes the stored override and reverts to the shared default; Initialize also calls it
        /// when overrides are disallowed.
        /// </summary>
        public void ResetEnvironment()
        {
            _fileStorageUtil.DeleteFile(EnvFileName);
            this.Config = EnvironmentConfig.Default;
        }

        public bool IsEnvironmentOverrideSet()
        {
            EnsureEnvironmentInitialised();
            // Compares only the environment value, so a stored override that targets the default
            // environment counts as not set.
            return this.Config.Environment != EnvironmentConfig.Default.Environment;
        }

        public bool IsEnvironmentOverrideAllowed()
        {
            return EnvironmentOverrideAllowed;
        }

        public string ApplyHostCredentials(string url)
        {
            EnsureEnvironmentInitialised();

            if (Config.Environment == PbEnvironment.PbUkStaging)
            {
                return (url.Replace("https://", "https://" + Config.UKUsername + ":" + Config.UKPassword + "@"));
            }

            return url;
        }

        public AuthenticationHeaderValue GetBasicAuthHeader()
        {
            EnsureEnvironmentInitialised();

            var username = this.Config.UKUsername;
            var password = this.Config.UKPassword;
            return GetBasicAuthHeader(username, password);
        }

        /// <summary>
        /// Returns null when either part is null or empty. Otherwise "u:p" is UTF-8 encoded and
        /// Base64'd, giving a header of "Basic dTpw".
        /// </summary>
        public AuthenticationHeaderValue GetBasicAuthHeader(string username, string password)
        {
            AuthenticationHeaderValue authHeader = null;

            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                byte[] byteArray = Encoding.UTF8.GetBytes(username + ":" + password);
                authHeader = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
            }

            return authHeader;
        }
        /// <summary>
        /// Null until Initialize, SetEnvironment or ResetEnvironment assigns it.
        /// </summary>
        public IEnvironmentReadOnlyConfig Config { get; private set; }

        public string AdditionalRequestCookieData
        {
            get
            {
                EnsureEnvironmentInitialised();
                // Null unless the configured environment is PbUkStaging.
                return Config.Cookie;
            }
        }
    }
}
