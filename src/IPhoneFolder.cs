namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// The folders where headers and temporary files are kept.
    /// </summary>
    public interface IPhoneFolder
    {
        string PhoneFailed { get; }

        string PhoneUnprocessed { get; }

        string RecordingFailed { get; }

        string RecordingUnprocessed { get; }

        string VoicemailFailed { get; }

        string VoicemailUnprocessed { get; }

        string Temp { get; }
    }
}
