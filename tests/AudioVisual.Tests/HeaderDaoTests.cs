/*
 * Tests PhoneFolder and HeaderDao on a temporary root unique to each test instance, which Dispose
 * deletes with everything under it. PhoneFolder is expected to lay out Temp plus failed and
 * unprocessed folders for phones, recordings and voicemails under an AudioVisual folder, and to
 * empty Temp whenever one is built. HeaderDao keeps each header kind in separate unprocessed and
 * failed sets, keyed by UniqueId for phone headers and by Id for the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELDEBEX.ServerCluster.AudioVisual;
using Xunit;

namespace AudioVisual.Tests
{
    public class HeaderDaoTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own root.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "headers-" + Guid.NewGuid());

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void PhoneFolder_CreatesItsFolders_AndEmptiesTemp()
        {
            var folder = new PhoneFolder(root);
            File.WriteAllText(Path.Combine(folder.Temp, "left.wav"), "x");

            // Building a second PhoneFolder on the same root is what should clear the file the
            // first one's Temp was given.
            folder = new PhoneFolder(root);

            Assert.Equal(Path.Combine(root, "AudioVisual", "Temp"), folder.Temp);
            Assert.True(new[] { folder.PhoneFailed, folder.PhoneUnprocessed, folder.RecordingFailed, folder.RecordingUnprocessed,
                                folder.VoicemailFailed, folder.VoicemailUnprocessed }.All(Directory.Exists));
            Assert.Empty(Directory.GetFiles(folder.Temp));
        }

        [Fact]
        public void PhoneHeaders_AreAddedReplacedByKeyAndRemoved()
        {
            var headerDao = new HeaderDao(new PhoneFolder(root));
            Assert.Empty(headerDao.LoadAllUnprocessedPhoneHeaders());

            headerDao.AddUnprocessedList(new List<PhoneHeader> { new PhoneHeader { UniqueId = "1", Source = "101" }, new PhoneHeader { UniqueId = "2" } });
            // Adding a header whose UniqueId is already stored replaces it: header 1 ends with
            // Source 102, not 101.
            headerDao.AddUnprocessedList(new List<PhoneHeader> { new PhoneHeader { UniqueId = "1", Source = "102" } });
            headerDao.RemoveUnprocessedPhoneHeader(new PhoneHeader { UniqueId = "2" });
            headerDao.AddFailedList(new List<PhoneHeader> { new PhoneHeader { UniqueId = "3" } });

            Assert.Equal("102", headerDao.LoadAllUnprocessedPhoneHeaders().Single().Value.Source);
            Assert.Equal("3", headerDao.LoadAllFailedPhoneHeaders().Single().Key);
        }

        [Fact]
        public void RecordingAndVoicemailHeaders_AreKeptApartByKindAndState()
        {
            var headerDao = new HeaderDao(new PhoneFolder(root));

            headerDao.AddUnprocessedList(new List<RecordingHeader> { new RecordingHeader { Id = "r1" }, new RecordingHeader { Id = "r2" } });
            headerDao.RemoveUnprocessedRecordingHeader(new RecordingHeader { Id = "r1" });
            headerDao.AddFailedList(new List<RecordingHeader> { new RecordingHeader { Id = "r3" } });
            headerDao.AddUnprocessedList(new List<VoicemailHeader> { new VoicemailHeader { Id = "v1" } });
            headerDao.AddFailedList(new List<VoicemailHeader> { new VoicemailHeader { Id = "v2" } });
            // Removing v2 from the unprocessed voicemail set must leave the failed set alone,
            // where v2 was added, so it is still listed there.
            headerDao.RemoveUnprocessedVoicemailHeader(new VoicemailHeader { Id = "v2" });

            Assert.Equal(new[] { "r2" }, headerDao.LoadAllUnprocessedRecordingHeaders().Keys);
            Assert.Equal(new[] { "r3" }, headerDao.LoadAllFailedRecordingHeaders().Keys);
            Assert.Equal(new[] { "v1" }, headerDao.LoadAllUnprocessedVoicemailHeaders().Keys);
            Assert.Equal(new[] { "v2" }, headerDao.LoadAllFailedVoicemailHeaders().Keys);
        }
    }
}
