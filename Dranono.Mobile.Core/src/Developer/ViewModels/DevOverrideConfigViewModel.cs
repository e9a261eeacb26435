/*
 * Lets a developer edit the current site configuration field by field and save it as a QA config.
 * Initialize calls Init, which deserializes the JSON from the config updater into one model. Init
 * then builds a DevConfigItemViewModel for each public string or bool property that is not marked
 * JsonIgnore, and all the rows share that model. Edits in the rows write into the model directly.
 * OverrideConfigCommand serializes the model back with camel-case names, hands it to UpdateConfig
 * as a QA config and reports the result in a toast.
 */
using System.Collections.Generic;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.SiteConfig.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dranono.Mobile.Core.Developer.ViewModels
{
    public class DevOverrideConfigViewModel : NativeBaseViewModel
    {
        private readonly ISiteConfigUpdater _siteConfigUpdater;
        /// <summary>
        /// This field stays null until Init finds a config; after that, every row refers to this
        /// same instance.
        /// </summary>
        private AppConfigurationResponseModel _currentModel;
        public ICommand OverrideConfigCommand { get; set; }
        private IList<DevConfigItemViewModel> _items = new List<DevConfigItemViewModel>();
        public DevOverrideConfigViewModel(ISiteConfigUpdater siteConfigUpdater)
        {
            _siteConfigUpdater = siteConfigUpdater;
            OverrideConfigCommand = RateLimitCommandWrapper.Create(OverrideConfig);
            PageTitle = "Configuration editor";
        }

        public override Task Initialize()
        {
            Items = Init();
            return base.Initialize();
        }

        private void OverrideConfig()
        {
            // The camel-case resolver writes a property such as DemoFlag under the name demoFlag
            // in the JSON.
            var settings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
            // If no config was loaded, _currentModel is still null, and Json.NET serializes that
            // as the text null.
            var jsonConfig = JsonConvert.SerializeObject(_currentModel, settings);
            var success = _siteConfigUpdater.UpdateConfig(jsonConfig, isQAConfig:true);
            if (!success)
            {
                _messageDialog.ShowToast("Failed to update configuration", TimeSpan.FromSeconds(3));
            }
            else
            {
                _messageDialog.ShowToast("Configuration updated successfully", TimeSpan.FromSeconds(3));
            }
        }

        [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
        private IList<DevConfigItemViewModel> Init()
        {
            var currentConfig = _siteConfigUpdater.GetCurrentConfig();
            // A missing config yields an empty list and leaves _currentModel unset.
            if (currentConfig == null)
            {
                return new List<DevConfigItemViewModel>();
            }

            _currentModel = JsonConvert.DeserializeObject<AppConfigurationResponseModel>(currentConfig);
            // Only public instance properties are listed, so static and non-public properties
            // never get a row.
            PropertyInfo[] properties = _currentModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var items = new List<DevConfigItemViewModel>();
            foreach (var prop in properties)
            {
                // Properties marked JsonIgnore are skipped, because they would not appear in the
                // JSON that OverrideConfig writes.
                if (Attribute.GetCustomAttribute(prop, typeof(JsonIgnoreAttribute)) != null)
                {
                    continue;
                }

                // The type must match exactly. A string property gets a text row with a null
                // switch value, and a bool property gets a switch row with a null string. Any
                // other type, including bool?, gets no row.
                if (prop.PropertyType == typeof(string))
                {
                    var item = new DevConfigItemViewModel(prop, _currentModel, (string)prop.GetValue(_currentModel), null);
                    items.Add(item);
                }
                else if(prop.PropertyType == typeof(bool))
                {
                    var item = new DevConfigItemViewModel(prop, _currentModel, null, (bool)prop.GetValue(_currentModel));
                    items.Add(item);
                }
            }

            return items;
        }

        public IList<DevConfigItemViewModel> Items
        {
            get => _items;
            // Initialize replaces the whole list through this setter, so bindings are notified of
            // the new list rather than of individual adds.
            set => RaiseAndUpdate(ref _items, value);
        }
    }
}
