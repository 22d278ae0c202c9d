namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// The kinds of item.
    /// </summary>
    public enum ItemType
    {
        Phone
    }
}
