using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Formatting of values for display and storage.
    /// </summary>
    public static class Format
    {
        /// <summary>
        /// Splits a phone number into its parts and returns it written as "+CC (AREA) LOCAL xEXT",
        /// missing parts left out. An extension after "x" or "ext" is cut off first; a leading "+"
        /// makes the first digit group the country code; of the groups left, the first is the area
        /// code when more than one remains and the rest, joined, is the local number. Parts not
        /// found are null; parseFlag tells whether a local number was found.
        /// </summary>
        /// <param name="withoutExtension">true leaves the extension out of the result</param>
        public static string ParsePhoneNumber(string number, ref string countryCode, ref string areaCode,
            ref string localNumber, ref string extension, ref bool parseFlag, bool withoutExtension)
        {
            countryCode = areaCode = localNumber = extension = null;
            var text = (number ?? string.Empty).Trim();

            var match = Regex.Match(text, @"^(?<number>.*?)(?:ext|x)\.?(?<extension>.*)$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                text = match.Groups["number"].Value.Trim();
                extension = NullIfEmpty(match.Groups["extension"].Value.Trim());
            }

            var groups = new List<string>(text.Split(new[] { ' ', '-', '.', '(', ')' }, StringSplitOptions.RemoveEmptyEntries));
            if (text.StartsWith("+") && groups.Count > 0)
            {
                countryCode = NullIfEmpty(groups[0].TrimStart('+'));
                groups.RemoveAt(0);
            }
            if (groups.Count > 1)
            {
                areaCode = groups[0];
                groups.RemoveAt(0);
            }
            localNumber = NullIfEmpty(string.Concat(groups));
            parseFlag = localNumber != null;

            var parts = new List<string>();
            if (countryCode != null) parts.Add("+" + countryCode);
            if (areaCode != null) parts.Add("(" + areaCode + ")");
            if (localNumber != null) parts.Add(localNumber);
            if (extension != null && !withoutExtension) parts.Add("x" + extension);
            return string.Join(" ", parts);
        }

        private static string NullIfEmpty(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
