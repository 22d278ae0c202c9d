/*
 * Holds one voicemail as the PBX lists it: its Id, the raw CallerId text with a typed Caller
 * beside it, the Mailbox, start and end times, file extension and byte Size.
 */
using System;
using PELDEBEX.ServerCluster.Phone;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// A voicemail as the PBX lists it.
    /// </summary>
    public class VoicemailHeader
    {
        public string Id { get; set; }

        public string CallerId { get; set; }

        public Caller Caller { get; set; }

        public string Mailbox { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string FileExt { get; set; }

        public long Size { get; set; }
    }
}
