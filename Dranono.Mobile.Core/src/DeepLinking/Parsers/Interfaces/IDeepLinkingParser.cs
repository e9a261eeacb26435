/*
 * Declares parsing a System.Uri into a string-keyed dictionary, with a read-only
 * ParseFailureMessage string.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces
{
    public interface IDeepLinkingParser
    {
        string ParseFailureMessage { get; }
        Dictionary<string, object> ParseDeepLinkData(System.Uri uri);
    }
}
