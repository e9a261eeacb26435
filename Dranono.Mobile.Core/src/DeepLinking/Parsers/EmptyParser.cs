/*
 * Serves routings that need no data: it ignores the link, including a null one, and returns a new
 * empty dictionary.
 */
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Core.DeepLinking.Parsers
{
    public class EmptyParser : IDeepLinkingParser
    {
        public string ParseFailureMessage => "No data to parse";

        public Dictionary<string, object> ParseDeepLinkData(Uri uri)
        {
            return new Dictionary<string, object>();
        }
    }
}
