/*
 * Wraps one public string or bool property of a shared AppConfigurationResponseModel as an
 * editable row. The constructor receives the property's reflection handle, the model instance and
 * the initial value, and each setter writes the edited value straight back into that model through
 * reflection. DevOverrideConfigViewModel passes null for one of the two values, and ShowSwitch
 * uses the null switch value to pick which editor the row shows.
 */
using System.Reflection;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Core.Developer.ViewModels
{
    public class DevConfigItemViewModel : ObservableObject
    {
        /// <summary>
        /// Every row built by DevOverrideConfigViewModel points at this same instance, so edits
        /// from all rows end up in the one object that is later serialized.
        /// </summary>
        private readonly AppConfigurationResponseModel _model;
        private readonly PropertyInfo _propertyInfo;

        private bool? _switchValue;
        private string _stringValue;

        public DevConfigItemViewModel(PropertyInfo propertyInfo, AppConfigurationResponseModel model, string stringValue, bool? switchValue)
        {
            _propertyInfo = propertyInfo;
            _model = model;
            _stringValue = stringValue;
            _switchValue = switchValue;
        }

        private void UpdateModel(string value)
        {
            // PropertyInfo.SetValue throws if the property's type cannot accept a string, so this
            // overload only fits string properties.
            _propertyInfo.SetValue(_model, value);
        }

        private void UpdateModel(bool value)
        {
            _propertyInfo.SetValue(_model, value);
        }

        public bool? SwitchValue
        {
            get => _switchValue;
            set
            {
                SetProperty(ref _switchValue, value);
                // A null assignment still updates the backing field but leaves the model
                // untouched, because a bool property cannot hold null.
                if (value != null)
                {
                    UpdateModel(value.Value);
                }
            }
        }

        public bool ShowSwitch => SwitchValue != null;

        public string StringValue
        {
            get => _stringValue;
            set
            {
                SetProperty(ref _stringValue, value);
                // There is no null check, so a null or empty string is written to the model as it
                // is.
                UpdateModel(value);
            }
        }

        public string PropertyName => _propertyInfo.Name;
    }
}
