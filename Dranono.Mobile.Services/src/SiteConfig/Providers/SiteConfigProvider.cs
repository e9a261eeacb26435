 /*
  * Holds site configuration and answers typed lookups by key from one of two sources. When
  * IsQAEnvironment is set, values come from a JSON document pushed in through UpdateConfig;
  * otherwise they come from Firebase Remote Config. UpdateConfig parses the JSON, swaps it in
  * under a lock and then sets the QA flag. A parse failure is logged and tracked, and leaves the
  * previous document and flag unchanged. In QA mode, any lookup before a successful update throws
  * InvalidOperationException. The date and decrypted-string lookups are built on ValueAsString, so
  * they follow the same source choice.
  */
 using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.SiteConfig.Interfaces;

namespace Dranono.Mobile.Services.SiteConfig.Providers
{
    internal class SiteConfigProvider : ISiteConfigProvider, ISiteConfigUpdater
    {
        private readonly object _configLock = new object();
        private JObject _jsonConfig;
        private readonly ICryptoService _cryptoService;
        private readonly IFirebaseRemoteConfig _firebaseRemoteConfig;
        private readonly IEventTrackerService _eventTrackerService;

        private const string K = "<crypto-key>";

        public bool IsQAEnvironment { get; set; }

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public SiteConfigProvider(ICryptoService cryptoService,IFirebaseRemoteConfig firebaseRemoteConfig, IEventTrackerService eventTrackerService)
        {
            _cryptoService = cryptoService;
            _firebaseRemoteConfig = firebaseRemoteConfig;
            _eventTrackerService = eventTrackerService;
        }

        /// <summary>
        /// Returns true only after the text parsed as a JSON object. A null input returns false
        /// without being logged or tracked.
        /// </summary>
        public bool UpdateConfig(string jsonValue, bool isQAConfig)
        {
            if (jsonValue == null)
                return false;

            try
            {
                var config = JObject.Parse(jsonValue);
                lock (_configLock)
                {
                    _jsonConfig = config;
                }
                // The flag is set only after a successful parse, so QA lookups never switch on
                // while the document is still empty.
                IsQAEnvironment = isQAConfig;
                return true;
            }
            catch (JsonReaderException e)
            {
                Logger.Error(e);
                var properties = new Dictionary<string, string>()
                {
                    { "TimeStamp", DateTime.Now.ToString()},
                    { "Message", e.Message }
                };
                _eventTrackerService.TrackException(e, EventAreaTypes.Other, "SiteConfigProvider.UpdateConfig", "An error occured while parsing config JSON data - ", properties);
            }
            return false;
        }

        public string GetCurrentConfig()
        {
            // Reads the field once into a local, so the null check and the serialisation use the
            // same document even if UpdateConfig swaps it meanwhile.
            var jsonConfig = _jsonConfig;
            if (jsonConfig != null)
            {
                return JsonConvert.SerializeObject(jsonConfig, new JsonSerializerSettings() { ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver() });
            }

            return string.Empty;
        }

        private T GetValue<T>(string key)
        {
            var jsonConfig = _jsonConfig;
            EnsureConfigInitialised(jsonConfig);

            // Keys match regardless of case. A missing key or a null token yields default(T):
            // false, 0 or null.
            if (jsonConfig.TryGetValue(key, StringComparison.InvariantCultureIgnoreCase, out var value) && value != null)
            {
                return value.Value<T>();
            }

            return default(T);
        }

        private static void EnsureConfigInitialised(JObject jsonConfig)
        {
            if (jsonConfig == null)
                throw new InvalidOperationException("An attempt was made to access Site Config before it was initialised");
        }

        public bool ValueAsBool(string key)
        {
            if(IsQAEnvironment)
                return GetValue<bool>(key);

            return _firebaseRemoteConfig.GetBool(key);
        }

        public DateTime? ValueAsNullableDateTime(string key)
        {
            // The string is parsed with the current culture. A missing value or one that does not
            // parse gives null.
            if (DateTime.TryParse(ValueAsString(key), out DateTime value))            
                return value;
            return null;
        }

        public double ValueAsDouble(string key)
        {
            if (IsQAEnvironment)
                return GetValue<double>(key);

            return _firebaseRemoteConfig.GetDouble(key);
        }

        public string ValueAsString(string key)
        {
            if (IsQAEnvironment)
                return GetValue<string>(key);

            return _firebaseRemoteConfig.GetString(key);
        }

        /// <summary>
        /// Null, empty or whitespace values return null and are not passed to the crypto service.
        /// Any other value is decrypted with the constant key K.
        /// </summary>
        public string ValueAsDecryptedString(string key)
        {
            var valueAsString = ValueAsString(key);
            if (!string.IsNullOrWhiteSpace(valueAsString))
            {
                return _cryptoService.Decrypt(valueAsString, K);
            }

            return null;
        }
    }
}
