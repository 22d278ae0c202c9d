using System;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Marks a PBX voicemail as captured.
    /// </summary>
    public class PhoneVoicemailCapture
    {
        public Guid Id { get; set; }

        public string PhoneVoicemailId { get; set; }
    }
}
