/*
 * String extensions for changing word case, splitting camel-style words and hashing. ToTitleCase
 * relies on ToPascalCase for ordinary words; the other methods stand alone.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace Dranono.Mobile.Services.Common.Helpers
{
    public static class StringHelpers
    {
        /// <summary>
        /// Inserts a space into each lowercase-uppercase pair and lowers the capital, so firstName
        /// becomes first name. Matches don't overlap, so aBC becomes a bC.
        /// </summary>
        public static string ToSentenceCase(this string str)
        {
            return Regex.Replace(str, "[a-z][A-Z]", m => 
                m.Value[0] + " " + char.ToLower(m.Value[1]));
        }

        /// <summary>
        /// Splits on space, hyphen and dot, capitalises each part's first character and joins the
        /// parts with no separator, so my-site.name gives MySiteName; empty parts are skipped.
        /// </summary>
        public static string ToCamelCase(this string phrase)
        {
            string[] splittedPhrase = phrase.Split(' ', '-', '.');
            var sb = new StringBuilder();

            foreach (var word in splittedPhrase)
            {
                var phraseChars = word.ToCharArray();
                if (phraseChars.Length > 0)
                    phraseChars[0] = new string(phraseChars[0], 1).ToUpper().ToCharArray()[0];

                sb.Append(new string(phraseChars));
            }

            return sb.ToString();
        }

        public static string ToTitleCase(this string s)
        {
            // Upper-casing first lets the word lists match input in any case. For example, the cat
            // in uk gives the Cat in UK, since listed small words are lowered even at the start.
            var splitStr = s.ToUpper().Split(' ');
            var preFilter = new []{"ON", "IN", "AT", "OFF", "WITH", "TO", "AS", "BY", "THE", "A", "OTHER", "ANOTHER", "AND", "BUT", "ALSO", "ELSE", "FOR", "IF"};
            var acronymFilter = new []{"UK", "GB", "USA", "US", "AUS","AU"};

            if (acronymFilter.Contains(splitStr[0]))
            {
                splitStr[0] = splitStr[0].ToUpper();
            }   
            else
            {
                splitStr[0] = splitStr[0].ToPascalCase();
            }
                
            for (int i = 0; i < splitStr.Length; i++)
            {
                if (preFilter.Contains(splitStr[i]))
                {
                    splitStr[i] = splitStr[i].ToLower();
                }
                else if (acronymFilter.Contains(splitStr[i]))
                {
                    splitStr[i] = splitStr[i].ToUpper();
                }
                else
                {
                    splitStr[i] = splitStr[i].ToPascalCase();
                }
            }

            return string.Join(" ", splitStr);
        }

        public static string ToPascalCase(this string s)
        {
            // Null or empty gives an empty string; otherwise hELLO becomes Hello.
            if (!string.IsNullOrEmpty(s))
            {
                return s.Substring(0, 1).ToUpper() + s.Substring(1).ToLower();
            }

            return string.Empty;
        }
        
        public static string ComputeHash(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            
            using (var sha256 = new SHA256Managed())
            {
                var bytes = Encoding.UTF8.GetBytes(input);
                // Hashes the UTF-8 bytes with SHA-256 and returns uppercase hex pairs joined by
                // hyphens, 95 characters for the 32 bytes.
                return BitConverter.ToString(sha256.ComputeHash(bytes));
            }
        }
    }
}
