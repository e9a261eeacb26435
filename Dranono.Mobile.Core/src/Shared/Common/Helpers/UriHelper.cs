using System;
using System.Linq;

namespace Dranono.Mobile.Shared.Common.Helpers
{
    public static class UriHelper
    {
        /// <summary>
        /// A tel: URI for the number with its spaces taken out; null when there is no number.
        /// </summary>
        public static Uri UriForTelephone(string phoneNumber)
        {
            var number = new string((phoneNumber ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());
            return number.Length == 0 ? null : new Uri($"tel:{number}");
        }
    }
}
