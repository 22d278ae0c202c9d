namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// Whether an item came in or went out.
    /// </summary>
    public enum ItemDirection
    {
        In,
        Out
    }
}
