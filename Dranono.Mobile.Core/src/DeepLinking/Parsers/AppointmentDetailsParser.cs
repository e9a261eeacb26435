/*
 * Reads the appointment id from a link whose fragment is "#!edit" followed by a query, and returns
 * it as an int under "AppointmentId". A null uri, a missing EventId or a non-integer EventId all
 * throw UrlParseException with the same message.
 */
using Dranono.Mobile.Core.DeepLinking.Exceptions;
using Dranono.Mobile.Core.DeepLinking.Parsers.Interfaces;
using System;
using System.Collections.Generic;
using System.Web;

namespace Dranono.Mobile.Core.DeepLinking.Parsers
{
    /// <summary>
    /// Reads EventId from the query inside a "#!edit" fragment.
    /// </summary>
    public class AppointmentDetailsParser : IDeepLinkingParser
    {
        public string ParseFailureMessage => "Unable to obtain appointment details information";

        public Dictionary<string, object> ParseDeepLinkData(Uri uri)
        {
            if (uri == null)
            {
                throw new UrlParseException(ParseFailureMessage);
            }

            // After "#!edit" is removed, "?EventId=42" is left, and ParseQueryString skips the
            // leading '?'.
            var query = HttpUtility.ParseQueryString(uri.Fragment.Replace("#!edit", string.Empty));
            var eventId = query.Get("EventId");

            // A missing EventId gives null, which TryParse rejects like "abc". So
            // "#!edit?EventId=42" yields 42, while "#!edit" alone reaches the throw below.
            if (Int32.TryParse(eventId, out var appointmentId))
            {
                return new Dictionary<string, object>
                {
                    { "AppointmentId", appointmentId },
                };
            }

            throw new UrlParseException(ParseFailureMessage);
        }
    }
}
