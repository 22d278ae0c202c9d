/*
 * Static helpers for the PBX client: a blocking HTTP GET that returns the body as text, date
 * formatting for query parameters, parsing of caller id strings and dispositions, and removal of
 * one leading dialing prefix. The only state kept is the logger.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Phone;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public static class PBXUtils
    {
        #region Field

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Field

        public static string GetResponse(string url)
        {
            // A new WebClient per call; network or HTTP errors from DownloadData reach the caller
            // uncaught, and the body is decoded as UTF-8 whatever encoding the response declares.
            using (var client = new WebClient())
            {
                Log.InfoFormat("Calling url : {0}", url);
                var responseData = client.DownloadData(url);
                return Encoding.UTF8.GetString(responseData);
            }
        }

        /// <summary>
        /// Return the ISO time string, in the format of yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static string ToISOTimeString(this DateTime dateTime)
        {
            // No time zone conversion is done: the value is formatted as stored, whatever its
            // Kind.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Translate the caller id string extracted from PBX and convert it as a <see cref="Caller"/> instance
        /// </summary>
        public static Caller GetCaller(string callerIdString)
        {
            // Expects "Name <Number>" with a word-only number. Example: Front Desk <1001> gives
            // Name "Front Desk " with its trailing space and Number 1001; a string that does not
            // match, such as one with + in the number, gives two empty strings.
            const string regularExpressionPattern = @"^(?<Name>[^<]*)<(?<Number>\w*)>$";

            var caller = new Caller();
            var match = Regex.Match(callerIdString, regularExpressionPattern);
            caller.Name = match.Groups["Name"].Value;
            caller.Number = match.Groups["Number"].Value;
            return caller;
        }

        public static PhoneStatus GetPhoneStatus(string disposition)
        {
            if (string.IsNullOrWhiteSpace(disposition))
                return PhoneStatus.Unknown;
            PhoneStatus result;
            // Lowercasing makes the match case-insensitive; any value not listed maps to Unknown,
            // the same as blank input.
            switch (disposition.ToLowerInvariant())
            {
                case "busy":
                    result = PhoneStatus.Busy;
                    break;
                case "no answer":
                    result = PhoneStatus.NoAnswer;
                    break;
                case "failed":
                    result = PhoneStatus.Failed;
                    break;
                case "answered":
                    result = PhoneStatus.Answered;
                    break;
                default:
                    result = PhoneStatus.Unknown;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Remove the Asterisk added leading prefixes such as *967
        /// </summary>
        public static string CleanPrefix(string destination, System.Collections.Generic.IList<DialingPattern> dialingPatterns)
        {
            if (dialingPatterns == null)
                throw new ArgumentNullException("dialingPatterns");
            if (destination == null)
                return null;
            // List order decides: the first entry whose prefix matches wins and only that prefix
            // is removed, so *99*99123 loses just its first *99.
            foreach (var dialingPattern in dialingPatterns)
            {
                if (dialingPattern == null || dialingPattern.Prefix == null)
                    continue;
                if (destination.StartsWith(dialingPattern.Prefix))
                    return destination.Substring(dialingPattern.Prefix.Length);
            }
            return destination;
        }
    }
}
