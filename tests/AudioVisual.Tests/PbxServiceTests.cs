/*
 * Tests PBXService against a PbxServer for each test through the Pbx helper. The PhoneFolder is
 * rooted inside the server's folder, so one delete removes both. Each test writes the JSON the
 * server serves and checks how the service filters, pages and tidies what it loads. The alias rows
 * written in the constructor are where the service's dialing patterns come from.
 */
using System;
using System.IO;
using System.Linq;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Phone;
using PELDEBEX.ServerCluster.Server.Config;
using Xunit;

namespace AudioVisual.Tests
{
    /// <summary>
    /// PBXService over HTTP to the PBX stand-in, configured as Program configures it.
    /// </summary>
    public class PbxServiceTests : IDisposable
    {
        private readonly Pbx pbx = new Pbx();
        private readonly PhoneFolder phoneFolder;
        private readonly PBXService pbxService;

        public PbxServiceTests()
        {
            phoneFolder = new PhoneFolder(Path.Combine(pbx.Folder, "root"));
            pbxService = new PBXService(new AudioVisualConfiguration(new AudioVisualServerConfiguration(), phoneFolder));
            pbx.Write("alias.json", new[] { new { Prefix = "9" }, new { Prefix = " " } });
        }

        public void Dispose()
        {
            pbx.Dispose();
        }

        private static object Call(string id, string destination, int endMinute)
        {
            return new { UniqueId = id, Source = "101", Destination = destination, Clid = "Alice <101>", Disposition = "BUSY",
                         StartTime = new DateTime(2024, 3, 5, 9, 0, 0), EndTime = new DateTime(2024, 3, 5, 9, endMinute, 0), Duration = 60 };
        }

        [Fact]
        public void LoadAllPhoneHeaders_FiltersByEndTime_AndTidiesEachHeader()
        {
            // Calls end at minutes 1 to 6. With the cut-off at minute 2, the old call ending at
            // minute 1 is left out, while skip, ending exactly at minute 2, is kept, so the
            // cut-off is inclusive.
            pbx.Write("dd.json", new[] { Call("old", "102", 1), Call("skip", "s", 2), Call("out", "94155551234", 3),
                                         Call("wrapped", "*967*102#", 4), Call("cleaned", "9", 5), Call("bare", "*967#", 6) });

            var response = pbxService.LoadAllPhoneHeaders(new DateTime(2024, 3, 5, 9, 2, 0), 1);

            Assert.Equal(5, response.Total);
            Assert.Equal(new[] { "skip", "out", "wrapped", "cleaned", "bare" }, response.Data.Select(h => h.UniqueId));
            // Tidying as expected: a destination of s is kept but marked skipped, 94155551234
            // loses its 9 prefix, *967*102# is unwrapped to 102, and a bare 9 or *967# becomes
            // empty and is marked skipped.
            Assert.Equal(new[] { true, false, false, true, true }, response.Data.Select(h => h.IsSkipped));
            Assert.Equal(new[] { "s", "4155551234", "102", "", "" }, response.Data.Select(h => h.Destination));
            // A skipped header is expected to carry no parsed caller.
            Assert.Null(response.Data[0].Caller);
            Assert.Equal("101", response.Data[1].Caller.Number);
            Assert.Equal(PhoneStatus.Busy, response.Data[1].Status);
            // Page 2 is expected to be empty even with all six calls included from
            // DateTime.MinValue, so one page holds at least six headers.
            Assert.Empty(pbxService.LoadAllPhoneHeaders(DateTime.MinValue, 2).Data);
        }

        [Fact]
        public void LoadAllDialingPattern_DropsBlankPrefixes_AndAddsTheStarCodes()
        {
            // The alias prefix 9 comes first, then five fixed star codes with *561 appearing
            // twice; the blank alias prefix does not appear.
            Assert.Equal(new[] { "9", "**9", "*561", "*967", "*99", "*561" }, pbxService.LoadAllDialingPattern().Select(p => p.Prefix));
        }

        [Fact]
        public void LoadAllRecordingAndVoicemailHeaders_UnwrapTheRecordeeAndParseTheCaller()
        {
            var time = new DateTime(2024, 3, 5, 9, 0, 0);
            pbx.Write("rd.json", new[] { new { Id = "r1", Recorder = "101", Recordee = "**94155551234#", EndTime = time },
                                         new { Id = "r2", Recorder = "101", Recordee = "*561#", EndTime = time } });
            pbx.Write("vmd.json", new[] { new { Id = "v1", CallerId = "Dana <4155551234>", Mailbox = "102", EndTime = time } });

            Assert.Equal(new[] { "4155551234", "" }, pbxService.LoadAllRecordingHeaders(DateTime.MinValue, 1).Data.Select(h => h.Recordee));
            var caller = pbxService.LoadAllVoicemailHeaders(DateTime.MinValue, 1).Data.Single().Caller;
            Assert.Equal(new[] { "Dana ", "4155551234" }, new[] { caller.Name, caller.Number });
        }

        [Fact]
        public void LoadRecordingFile_BringsALargeFileDownInChunks_ByteForByte()
        {
            // A fixed seed keeps the 600000 bytes the same on every run, and the comparison is
            // byte for byte.
            var bytes = new byte[600000];
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(pbx.Folder, "r1.wav"), bytes);
            pbx.Write("rd.json", new[] { new { Id = "r1", FileExt = "wav", Size = bytes.Length } });
            var header = new RecordingHeader { Id = "r1", FileExt = "wav", Size = bytes.Length };

            var file = pbxService.LoadRecordingFile(header);

            Assert.Equal(phoneFolder.Temp, Path.GetDirectoryName(file));
            Assert.Equal(bytes, File.ReadAllBytes(file));
        }

        [Fact]
        public void LoadVoicemailFile_OfAnUnknownId_RaisesThePbxError()
        {
            var error = Assert.Throws<PBXResponseException>(() => pbxService.LoadVoicemailFile(new VoicemailHeader { Id = "none", FileExt = "wav", Size = 10 }));

            Assert.Equal("No file with id none", error.Message);
        }
    }
}
