/*
 * Exercises two services against the database and working folders that DatabaseTest resets around
 * each test. BinaryFileService is expected to move a source file into a dated path under the Depot
 * folder and save a BinaryFile row that can be read back by its returned id. MessageService is
 * expected to write each sent message as its own file in the ServerCluster.AudioVisual folder,
 * with a label line first, then the message type, the record and the user id.
 */
using System;
using System.Configuration;
using System.IO;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Message.Queue;
using Xunit;

namespace AudioVisual.Tests
{
    public class DepotAndMessageTests : DatabaseTest
    {
        [Fact]
        public void DepotFile_MovesTheFileIntoTheDepot_AndSavesItsRow()
        {
            var source = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            File.WriteAllBytes(source, new byte[] { 1, 2, 3 });
            var service = new BinaryFileService(new BinaryDepotService(), new BinaryFileDao(), new DateTimeProxy(), new GuidProxy());

            var id = service.DepotFile(BinaryFileUploadType.AVRecording, source);
            // Closing the session makes the Get below read the row from the database and not from
            // the session cache, so the save itself is checked.
            CloseSession();

            var binaryFile = new BinaryFileDao().Get(id);
            // The expected ObjectPath is ServerCluster/AVRecording/year/month/day from UTC now,
            // with unpadded parts because int.ToString is used, so March gives 3, not 03.
            var now = DateTime.UtcNow;
            Assert.StartsWith(Path.Combine("ServerCluster", "AVRecording", now.Year.ToString(), now.Month.ToString(), now.Day.ToString()), binaryFile.ObjectPath);
            Assert.EndsWith(".wav", binaryFile.ObjectPath);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine("Depot", binaryFile.ObjectPath)));
            Assert.False(File.Exists(source));
            Assert.Equal(3, binaryFile.Size);
            Assert.Equal(Guid.Parse(ConfigurationManager.AppSettings["ActiveDepotId"]), binaryFile.DepotId);
        }

        [Fact]
        public void SendMessage_WritesOneFileAMessage_WithLabelTypeRecordAndUser()
        {
            var userId = Guid.NewGuid();
            var itemNew = new ItemNew(userId, ItemType.Phone, Guid.NewGuid(), ItemDirection.In, false, false);
            var service = new MessageService(new MessageQueueFactory());

            service.SendMessage(itemNew, new PELDEBEX.ServerCluster.Phone.Phone { SourceNumber = "4155551234" });
            service.SendMessage(itemNew, new PELDEBEX.ServerCluster.Recording.Recording());

            // GetFiles gives no promised order, so the names are sorted, and the test expects the
            // phone message file to sort before the recording one.
            var files = Directory.GetFiles("ServerCluster.AudioVisual");
            Array.Sort(files);
            Assert.Equal(2, files.Length);
            var phoneMessage = File.ReadAllText(files[0]);
            Assert.StartsWith("PhoneAdded" + Environment.NewLine, phoneMessage);
            Assert.Contains("<MessageType>PhoneAdd</MessageType>", phoneMessage);
            Assert.Contains("PhoneClientRecord", phoneMessage);
            Assert.Contains("<SourceNumber>4155551234</SourceNumber>", phoneMessage);
            Assert.Contains("<guid>" + userId + "</guid>", phoneMessage);
            var recordingMessage = File.ReadAllText(files[1]);
            Assert.Contains("<MessageType>RecordingAdd</MessageType>", recordingMessage);
            Assert.Contains("RecordingClientRecord", recordingMessage);
        }
    }
}
