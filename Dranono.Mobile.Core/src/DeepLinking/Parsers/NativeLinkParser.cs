/*
 * Splits a tel, mailto or other link into its full URI, its scheme and the value after the scheme,
 * throwing UrlParseException when that value comes out empty.
 */
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Core.DeepLinking.Parsers
{
    public class NativeLinkParser : IDeepLinkingParser
    {
        public string ParseFailureMessage => "Failed to parse native link";

        public Dictionary<string, object> ParseDeepLinkData(Uri uri)
        {
            if (uri == null)
            {
                throw new UrlParseException(ParseFailureMessage);
            }

            string linkParsedValue = null;

            // Every occurrence of "scheme:" is removed, so tel:0123 gives 0123, while an https
            // link keeps the text after "https:", which starts with "//".
            if (!string.IsNullOrEmpty(uri.AbsoluteUri) && !string.IsNullOrEmpty(uri.Scheme))
            {
                // 'tel:1234567890'/'mailto:someone@mail.example' we need to remove the 'tel:'/'mailto:' to get the number/email
                linkParsedValue = uri.AbsoluteUri.Replace(uri.Scheme + ":", "");
            }

            // A bare "tel:" leaves nothing behind and so throws.
            if (string.IsNullOrEmpty(linkParsedValue))
            {
                throw new UrlParseException(ParseFailureMessage);
            }

            return new Dictionary<string, object>
            {
                { "AbsoluteUri", uri.AbsoluteUri },
                { "Scheme", uri.Scheme },
                { "ParsedValue", linkParsedValue }
            };
        }
    }
}
