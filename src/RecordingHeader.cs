using System;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// A recording as the PBX lists it.
    /// </summary>
    public class RecordingHeader
    {
        public string Id { get; set; }

        public string Recorder { get; set; }

        public string Recordee { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string FileExt { get; set; }

        public long Size { get; set; }
    }
}
