using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.AudioVisual.Impl;
using PELDEBEX.ServerCluster.AudioVisual.Item;
using PELDEBEX.ServerCluster.Common;
using Xunit;

namespace AudioVisual.Tests
{
    /// <summary>
    /// The service as Program joins it, over the PBX stand-in serving the sample of stubs/pbx and
    /// the users and contact of its cluster.sql.
    /// </summary>
    public class AudioVisualServiceTests : DatabaseTest
    {
        private static readonly Guid Alice = new Guid("00000000-0000-0000-0000-0000000000a1"), Bob = new Guid("00000000-0000-0000-0000-0000000000b2");

        private readonly Pbx pbx = new Pbx();
        private readonly AudioVisualService service;

        public AudioVisualServiceTests()
        {
            // The sample is copied before the service is built. The voicemail test deletes dd.json
            // and then calls CopySample again to restore it between passes.
            pbx.CopySample();
            Execute(File.ReadAllText(Path.Combine(Pbx.SampleFolder, "cluster.sql")));
            // This is the same factory that Program uses, so the refusing licence and the stub
            // queue take part here.
            service = Program.CreateAudioVisualService();
        }

        public override void Dispose()
        {
            pbx.Dispose();
            base.Dispose();
        }

        private static PELDEBEX.ServerCluster.Phone.Phone[] Phones()
        {
            CloseSession();
            return new PhoneDao().LoadAll().OrderBy(p => p.StartTime).ToArray();
        }

        private static string[] Lines(string folder, string fileName)
        {
            var file = Path.Combine("AudioVisual", folder, fileName);
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        [Fact]
        public void Process_StoresEachCallOnce_WithItemsRelationsAndMessages()
        {
            // Two passes show that the second pass adds no duplicates: three calls are stored, not
            // six.
            service.Process();
            service.Process();

            var phones = Phones();
            // Only three calls are stored. The call with UniqueId 1709640000.4 is left in
            // Unprocessed.json instead, as checked below.
            Assert.Equal(new[] { "4155551234", "102", "102" }, phones.Select(p => p.DestinationNumber));
            Assert.Equal(new[] { "Alice Chen ", "Dana Supplier", Alice.ToString() }, new[] { phones[0].CallerName, phones[0].CalleeName, phones[0].OwnerId.ToString() });
            // The second call matched no owner, so its OwnerId is Guid.Empty.
            Assert.Equal(Guid.Empty, phones[1].OwnerId);
            Assert.Equal(new[] { "Bob Li", Bob.ToString() }, new[] { phones[2].CalleeName, phones[2].OwnerId.ToString() });

            // Only the first call matched a contact, so exactly one relation exists, of type
            // Contact and direction Out.
            var relation = new ItemRelationDao().LoadAll().Single();
            Assert.Equal(new object[] { phones[0].Id, EntityType.Contact, ItemDirection.Out }, new object[] { relation.ItemId, relation.EntityType, relation.Direction });
            // Items are sorted by the call they belong to (the first, the second, then any other)
            // and then by Direction, which fixes the order of the users.
            var items = new ItemNewDao().LoadAll().OrderBy(i => i.ItemId == phones[0].Id ? 0 : i.ItemId == phones[1].Id ? 1 : 2).ThenBy(i => i.Direction).ToArray();
            Assert.Equal(new[] { Alice, Bob, Alice, Bob }, items.Select(i => i.UserId));
            Assert.Equal(new[] { true, false, false, false }, items.Select(i => i.HasRelations));
            // The stub MessageQueue writes one file per Send into a folder named after the last
            // segment of the queue path, so five files mean five messages.
            Assert.Equal(5, Directory.GetFiles("ServerCluster.AudioVisual").Length);

            Assert.Contains(Lines(Path.Combine("Phone", "Unprocessed"), "Unprocessed.json"), l => l.Contains("\"UniqueId\": \"1709640000.4\""));
            // There are four captures for three stored calls. The .5 call is marked captured
            // without a Phone row, while .4, still unprocessed, has no capture.
            Assert.Equal(new[] { "1709629200.1", "1709632800.2", "1709636400.3", "1709643600.5" }, new PhoneCaptureDao().LoadAll().Select(c => c.PhoneId).OrderBy(i => i));
            Assert.Equal(new DateTime(2024, 3, 5, 13, 0, 5), new PhoneCaptureConfigurationDao(new GuidProxy()).Load().PhoneLastSyncTime);
        }

        [Fact]
        public void Process_AttachesAVoicemail_OnceItsCallExists()
        {
            File.Delete(Path.Combine(pbx.Folder, "dd.json"));
            service.Process();

            Assert.Empty(Phones());
            Assert.Contains(Lines(Path.Combine("Voicemail", "Unprocessed"), "Unprocessed.json"), l => l.Contains("vm-1709636430"));

            // Restoring the sample lets the next pass store the calls and attach the parked
            // voicemail.
            pbx.CopySample();
            service.Process();

            var phone = Phones()[2];
            Assert.True(phone.HasVoicemail);
            var file = new BinaryFileDao().Get(phone.VoicemailBinaryFileId);
            // The stored bytes, found under Depot at the ObjectPath that BinaryFileDao records,
            // must equal the sample file. The chunked download therefore has to rebuild it
            // exactly.
            Assert.Equal(File.ReadAllBytes(Path.Combine(pbx.Folder, "vm-1709636430.wav")), File.ReadAllBytes(Path.Combine("Depot", file.ObjectPath)));
            // After the voicemail is attached, the unprocessed list stays as a file holding an
            // empty JSON object.
            Assert.Equal(new[] { "{}" }, Lines(Path.Combine("Voicemail", "Unprocessed"), "Unprocessed.json"));
        }

        [Fact]
        public void Recordings_AreLeftAloneWhileTheLicenceRefuses_AndAttachedWhenProcessedDirectly()
        {
            // Process alone leaves the recording unattached and uncaptured while the licence
            // refuses.
            service.Process();

            Assert.False(Phones()[0].HasRecording);
            Assert.Empty(new PhoneRecordingCaptureDao().LoadAll());

            // Calling ProcessRecordingHeaders directly from DateTime.MinValue attaches the
            // recording even though the licence refuses.
            service.ProcessRecordingHeaders(DateTime.MinValue);

            var phone = Phones()[0];
            Assert.True(phone.HasRecording);
            Assert.Equal(1644, new BinaryFileDao().Get(phone.RecordingBinaryFileId).Size);
            Assert.Equal("rec-1709629210", new PhoneRecordingCaptureDao().LoadAll().Single().PhoneRecordingId);
            Assert.Equal(new DateTime(2024, 3, 5, 9, 4, 50), new PhoneCaptureConfigurationDao(new GuidProxy()).Load().RecordingLastSynctTime);
        }

        [Fact]
        public void AHeaderThatThrows_GoesToFailedJson_AndLeavesNoRows()
        {
            // A file where the queue's folder belongs makes every message fail after its call was saved.
            File.WriteAllText("ServerCluster.AudioVisual", "");
            // The blocking file is deleted in finally, so later tests can create the queue folder
            // even if Process throws.
            try
            {
                service.Process();
            }
            finally
            {
                File.Delete("ServerCluster.AudioVisual");
            }

            // Calls and items saved before their message failed do not remain afterwards.
            Assert.Empty(Phones());
            Assert.Empty(new ItemNewDao().LoadAll());
            // Only .5 keeps its capture, matching the first test, where it is captured without a
            // stored call. The three failed calls keep none.
            Assert.Equal(new[] { "1709643600.5" }, new PhoneCaptureDao().LoadAll().Select(c => c.PhoneId));
            // Each of the three calls whose message failed is written once to Failed.json.
            Assert.Equal(3, Lines(Path.Combine("Phone", "Failed"), "Failed.json").Count(l => l.Contains("\"UniqueId\"")));
        }

        [Fact]
        public void Monitor_RunsAPassAtStart_AndStops()
        {
            // The loop polls every 200 ms, for up to ten seconds, until three calls appear. Stop
            // must then return for the test to finish.
            var monitor = new AudioVisualMonitor(service);
            monitor.Start();
            var watch = Stopwatch.StartNew();
            while (Phones().Length < 3 && watch.Elapsed < TimeSpan.FromSeconds(10)) Thread.Sleep(200);
            monitor.Stop();

            Assert.Equal(3, Phones().Length);
        }
    }
}
