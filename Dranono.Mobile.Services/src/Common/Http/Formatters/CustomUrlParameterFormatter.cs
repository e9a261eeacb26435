/*
 * Formats Refit URL parameters so that booleans appear in lower case, and leaves all other values
 * to the default formatter.
 */
using Refit;
using System;
using System.Reflection;

namespace Dranono.Mobile.Services.Common.Http.Formatters
{
    public class CustomUrlParameterFormatter : DefaultUrlParameterFormatter
    {
        public override string Format(object parameterValue, ICustomAttributeProvider attributeProvider, Type type)
        {
            // A bool? that has a value is boxed as a plain bool and lands here, so true becomes
            // "true" rather than .NET's "True".
            if (parameterValue is bool)
            {
                return ((bool)parameterValue).ToString().ToLower();
            }

            if (parameterValue is Nullable<bool>)
            {
                if (((Nullable<bool>)parameterValue).HasValue)
                {
                    return ((Nullable<bool>)parameterValue).ToString().ToLower();
                }
            }

            return base.Format(parameterValue, attributeProvider, type);
        }
    }
}
