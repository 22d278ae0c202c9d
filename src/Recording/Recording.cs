namespace PELDEBEX.ServerCluster.Recording
{
    /// <summary>
    /// A recording.
    /// </summary>
    public class Recording
    {
    }
}
