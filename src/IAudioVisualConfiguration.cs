/*
 * Declares read-only settings for the PBX connection (host and port), an API prefix, a packet size
 * and a temporary path.
 */
namespace PELDEBEX.ServerCluster.AudioVisual
{
    public interface IAudioVisualConfiguration
    {
        string PBXHost { get; }

        int PBXPort { get; }

        string ApiPrefix { get; }

        long PacketSize { get; }

        string TempPath { get; }
    }
}
