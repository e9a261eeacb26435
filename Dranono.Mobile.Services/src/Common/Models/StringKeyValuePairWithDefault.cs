/*
 * Adds an IsDefault flag to a key-value pair; the flag takes no part in the inherited Equals or
 * GetHashCode.
 */
namespace Dranono.Mobile.Services.Common.Models
{
    public class StringKeyValuePairWithDefault : StringKeyValuePair
    {
        public bool IsDefault;

        public StringKeyValuePairWithDefault()
        {
        }

        public StringKeyValuePairWithDefault(string key, string value, bool isDefault = false)
        {
            Key = key;
            Value = value;
            IsDefault = isDefault;
        }
    }
}
