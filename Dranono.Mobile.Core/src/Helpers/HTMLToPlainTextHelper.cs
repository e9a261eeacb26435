/*
 * Converts an HTML fragment to plain text in four ordered passes: decoding entities, collapsing
 * whitespace between tags, turning line-break tags into newlines, and then deleting every
 * remaining tag.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Dranono.Mobile.Core.Helpers
{
    public static class HTMLToPlainTextHelper
    {
        private const string TagWhiteSpace = @">(\s|\n|\r)+<";
        private const string StripFormatting = @"<[^>]*(>|$)";
        /// <summary>
        /// Matches &lt;br&gt;, &lt;br/&gt;, &lt;br /&gt; and their upper-case BR forms, but not
        /// mixed case such as &lt;Br&gt;.
        /// </summary>
        private const string LineBreak = @"<(br|BR)\s{0,1}\/{0,1}>";
        private static readonly Regex LineBreakRegex = new Regex(LineBreak, RegexOptions.Multiline);
        private static readonly Regex StripFormattingRegex = new Regex(StripFormatting, RegexOptions.Multiline);
        private static readonly Regex TagWhiteSpaceRegex = new Regex(TagWhiteSpace, RegexOptions.Multiline);

        public static string DecodeString(string html)
        {
            var returnText = html;

            // Decoding runs first, so encoded markup such as &lt;b&gt; becomes a real tag and is
            // stripped later.
            returnText = WebUtility.HtmlDecode(returnText);
            // Collapses the whitespace gap between tags so that formatting whitespace does not reach
            // the text.
            returnText = TagWhiteSpaceRegex.Replace(returnText, "><");
            returnText = LineBreakRegex.Replace(returnText, Environment.NewLine);
            // The strip pattern also removes an unclosed "<" and the rest of its line. Block tags
            // such as </p><p> leave no separator, so adjacent paragraphs run together.
            returnText = StripFormattingRegex.Replace(returnText, string.Empty);

            return returnText;
        }
    }
}
