using System;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// The times up to which calls, recordings and voicemails were synced.
    /// </summary>
    public class PhoneCaptureConfiguration
    {
        public Guid Id { get; set; }

        public DateTime PhoneLastSyncTime { get; set; }

        public DateTime RecordingLastSynctTime { get; set; }

        public DateTime VoicemailLastSyncTime { get; set; }
    }
}
