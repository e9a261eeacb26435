/*
 * Reads a message thread id from the last path segment of a messages link and returns it with an
 * IsFromDeepLink flag, throwing UrlParseException when there is none.
 */
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Core.DeepLinking.Parsers
{
    public class MessagesParser : IDeepLinkingParser
    {
        public string ParseFailureMessage => "Failed to parse Messages Deep Link Data";

        public Dictionary<string, object> ParseDeepLinkData(Uri uri)
        {
            if (uri == null)
            {
                throw new UrlParseException(ParseFailureMessage);
            }

            string propertyId = null;

            if (uri.Segments.Length > 0)
            {
                propertyId = uri.Segments[uri.Segments.Length - 1];
            }

            // A link ending at /messages/ has no thread id and throws, while /messages/abc gives
            // ThreadId "abc". The check against "messages/" is case-sensitive, and a trailing
            // slash stays on the id.
            if (!string.IsNullOrEmpty(propertyId) && !propertyId.Equals("messages/"))
            {
                return new Dictionary<string, object>
                {
                    { "ThreadId", propertyId },
                    { "IsFromDeepLink", true }
                };
            }

            throw new UrlParseException(ParseFailureMessage);
        }
    }
}
