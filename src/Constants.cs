/*
 * Page sizes for phone, recording and voicemail headers, each set to 50.
 */
namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class Constants
    {
        public const int PhoneHeaderPageSize = 50;
        public const int RecordingHeaderPageSize = 50;
        public const int VoicemailHeaderPageSize = 50;
    }
}
