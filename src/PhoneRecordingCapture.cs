using System;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Marks a PBX recording as captured.
    /// </summary>
    public class PhoneRecordingCapture
    {
        public Guid Id { get; set; }

        public string PhoneRecordingId { get; set; }
    }
}
