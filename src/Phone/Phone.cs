/*
 * One stored call: its times and duration, the numbers and names on each side, its owner, and the
 * depot files holding its recording and voicemail.
 */
using System;

namespace PELDEBEX.ServerCluster.Phone
{
    /// <summary>
    /// A call, tied to its owner, with its recording and voicemail.
    /// </summary>
    public class Phone
    {
        public Guid Id { get; set; }

        public Guid OwnerId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// PhoneDao.Exists compares this exactly, along with StartTime and both numbers.
        /// </summary>
        public int Duration { get; set; }

        public string SourceNumber { get; set; }

        public string CallerName { get; set; }

        public string CallerNumber { get; set; }

        public string DestinationNumber { get; set; }

        public string CalleeNumber { get; set; }

        public string CalleeName { get; set; }

        public PhoneStatus Status { get; set; }

        public bool HasRecording { get; set; }

        /// <summary>
        /// A Guid is never null, so HasRecording tells whether this id refers to a file.
        /// </summary>
        public Guid RecordingBinaryFileId { get; set; }

        public bool HasVoicemail { get; set; }

        public Guid VoicemailBinaryFileId { get; set; }
    }
}
