using System.Collections.Generic;

namespace Dranono.Mobile.Shared
{
    /// <summary>
    /// The texts shared between the app's parts, by key; an unknown key gives the key itself.
    /// </summary>
    public static class Resource
    {
        private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
        {
            { "Global_PleaseWait", "Please wait..." }
        };

        public static string GetString(string key) => Strings.TryGetValue(key, out var text) ? text : key;
    }
}
