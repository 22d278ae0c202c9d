namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// The kinds of entity.
    /// </summary>
    public enum EntityType
    {
        Contact,
        Company
    }
}
