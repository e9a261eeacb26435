/*
 * Key and value strings; ToString shows the value, and equality compares both strings.
 */
namespace Dranono.Mobile.Services.Common.Models
{
    public class StringKeyValuePair
    {
        public string Key;
        public string Value;

        public StringKeyValuePair()
        {
        }

        public StringKeyValuePair(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            var result = false;
            // Equality is ordinal and case-sensitive on both Key and Value; a pair with a null,
            // empty or whitespace Key or Value never equals anything, not even itself.
            if (!string.IsNullOrWhiteSpace(Key) 
                && !string.IsNullOrWhiteSpace(Value) 
                && obj is StringKeyValuePair obj2 
                && Key.Equals(obj2.Key) 
                && Value.Equals(obj2.Value))
            {
                result = true;
            }
            return result;
        }

        public override int GetHashCode()
        {
            // Combines the hashes of Key and Value by multiply-and-add; unchecked lets the
            // multiplication wrap on overflow, and null strings hash without throwing.
            unchecked
            {
                var hashCode = 206514262;
                hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Key);
                hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Value);
                return hashCode;
            }
        }
    }
}
