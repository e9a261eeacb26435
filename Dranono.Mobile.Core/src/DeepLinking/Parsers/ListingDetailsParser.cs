/*
 * Pulls a numeric property id from the last path segment of a listing link and returns it under
 * PropertyId, throwing UrlParseException when no integer can be read.
 */
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Core.DeepLinking.Parsers
{
    public class ListingDetailsParser : IDeepLinkingParser
    {
        public string ParseFailureMessage => "Failed to parse Listing Details Deep Link Data";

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

            // The id is the text after the last hyphen of the final segment, so
            // /property-for-sale/3-bed-house-12345 gives 12345. A trailing slash stays on the
            // segment, so 12345/ fails to parse and throws.
            var parts = propertyId.Split(new [] { '-' });
            if (parts.Length > 0)
            {
                propertyId = parts[parts.Length - 1];
            }

            if (Int32.TryParse(propertyId, out int propertyIdValue))
            {
                return new Dictionary<string, object> { { "PropertyId", propertyIdValue } };
            }

            throw new UrlParseException(ParseFailureMessage);
        }
    }
}
