namespace PELDEBEX.ServerCluster.Server.Config
{
    /// <summary>
    /// Where the PBX is.
    /// </summary>
    public interface IAudioVisualServerConfiguration
    {
        string PBXServerIp { get; }

        int PBXServerPort { get; }
    }
}
