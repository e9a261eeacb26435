/*
 * Pairs an integer value with the text shown for it; ToString returns the display text, and
 * ValueToBoolean reads the integer as a flag.
 */
using System;

namespace Dranono.Mobile.Services.Common.Models
{
    public class IntegerValuePair
    {
        public const int FalseValue = 0;
        public const int TrueValue = 1;

        public int Value;
        public string DisplayValue;

        public IntegerValuePair()
        {
        }

        public IntegerValuePair(int value, string displayValue)
        {
            Value = value;
            DisplayValue = displayValue;
        }

        public override string ToString()
        {
            return DisplayValue;
        }

        /// <summary>
        /// Any non-zero value converts to true, not only TrueValue.
        /// </summary>
        public bool ValueToBoolean()
        {
            return Convert.ToBoolean(Value);
        }
    }
}
