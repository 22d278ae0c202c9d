/*
 * Table tests for the parsing helpers in PBXUtils and Format, with no database or server. The
 * cases show how caller ids split into name and number, dispositions are matched without regard to
 * case, one dialing prefix is stripped, and free-form phone numbers split into country, area,
 * local and extension parts.
 */
using System.Collections.Generic;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Phone;
using Xunit;

namespace AudioVisual.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// A name comes back only together with a bracketed number: &lt;+1555&gt; leaves both parts
        /// empty, and a parsed name keeps its trailing space.
        /// </summary>
        [Theory]
        [InlineData("John Smith <1234>", "John Smith ", "1234")]
        [InlineData("<5551234>", "", "5551234")]
        [InlineData("Jane <+1555>", "", "")]
        [InlineData("no brackets", "", "")]
        public void GetCaller_SplitsNameAndNumber_OrGivesEmptyParts(string callerId, string name, string number)
        {
            var caller = PBXUtils.GetCaller(callerId);

            Assert.Equal(name, caller.Name);
            Assert.Equal(number, caller.Number);
        }

        [Theory]
        [InlineData("ANSWERED", PhoneStatus.Answered)]
        [InlineData("Busy", PhoneStatus.Busy)]
        [InlineData("NO ANSWER", PhoneStatus.NoAnswer)]
        [InlineData("failed", PhoneStatus.Failed)]
        [InlineData("congestion", PhoneStatus.Unknown)]
        [InlineData(" ", PhoneStatus.Unknown)]
        [InlineData(null, PhoneStatus.Unknown)]
        public void GetPhoneStatus_MapsDispositionWithoutCase(string disposition, PhoneStatus status)
        {
            Assert.Equal(status, PBXUtils.GetPhoneStatus(disposition));
        }

        /// <summary>
        /// 9015551234 matches both 9 and 90, but only the first match in list order, 9, is removed,
        /// giving 015551234; the null entry and the empty prefix ahead of it are passed over.
        /// </summary>
        [Theory]
        [InlineData("9015551234", "015551234")]
        [InlineData("*9671234", "1234")]
        [InlineData("5551234", "5551234")]
        [InlineData("", "")]
        [InlineData(null, null)]
        public void CleanPrefix_RemovesTheFirstMatchingPrefixOnly(string destination, string cleaned)
        {
            var patterns = new List<DialingPattern> { null, new DialingPattern(), new DialingPattern { Prefix = "9" },
                                                      new DialingPattern { Prefix = "*967" }, new DialingPattern { Prefix = "90" } };

            Assert.Equal(cleaned, PBXUtils.CleanPrefix(destination, patterns));
        }

        [Fact]
        public void CleanPrefix_WithoutPatterns_Throws()
        {
            Assert.Throws<System.ArgumentNullException>(() => PBXUtils.CleanPrefix("123", null));
        }

        /// <summary>
        /// With withoutExtension true, the written form drops the extension but the extension is
        /// still returned; dotted input comes back with its area code in parentheses.
        /// </summary>
        [Theory]
        [InlineData("+1 (415) 555-1234 x12", false, "+1 (415) 5551234 x12", "1", "415", "5551234", "12", true)]
        [InlineData("415.555.1234 EXT 7", true, "(415) 5551234", null, "415", "5551234", "7", true)]
        [InlineData("5551234", false, "5551234", null, null, "5551234", null, true)]
        [InlineData("+44", false, "+44", "44", null, null, null, false)]
        [InlineData("", false, "", null, null, null, null, false)]
        public void ParsePhoneNumber_SplitsAndWritesTheNumber(string number, bool withoutExtension, string written,
            string countryCode, string areaCode, string localNumber, string extension, bool parsed)
        {
            // Every out value starts as x and the flag as the opposite of the expected result, so
            // each assert proves the method wrote the value, null included, and did not just leave
            // it.
            string cc = "x", area = "x", local = "x", ext = "x";
            bool parseFlag = !parsed;

            var result = Format.ParsePhoneNumber(number, ref cc, ref area, ref local, ref ext, ref parseFlag, withoutExtension);

            Assert.Equal(written, result);
            Assert.Equal(new[] { countryCode, areaCode, localNumber, extension }, new[] { cc, area, local, ext });
            Assert.Equal(parsed, parseFlag);
        }
    }
}
