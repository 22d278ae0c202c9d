using System;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Marks a PBX call record as captured.
    /// </summary>
    public class PhoneCapture
    {
        public Guid Id { get; set; }

        public string PhoneId { get; set; }
    }
}
