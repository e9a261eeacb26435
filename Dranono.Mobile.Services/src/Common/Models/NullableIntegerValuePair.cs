/*
 * Pairs an optional integer with its display text; ToString returns the text, and ValueToBoolean
 * reads the integer as a flag.
 */
using System;

namespace Dranono.Mobile.Services.Common.Models
{
    public class NullableIntegerValuePair
    {
        public int? Value;
        public string DisplayValue;

        public NullableIntegerValuePair()
        {
        }

        public NullableIntegerValuePair(int? value, string displayValue)
        {
            Value = value;
            DisplayValue = displayValue;
        }

        public override string ToString()
        {
            return DisplayValue;
        }

        public bool ValueToBoolean()
        {
            // A null Value counts as 0 and so gives false.
            return Convert.ToBoolean(Value.GetValueOrDefault());
        }
    }
}
