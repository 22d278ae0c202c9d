// Stand-in for the licence client of the server cluster; the licence server is not here.
namespace PELDEBEX.ServerCluster.License
{
    /// <summary>
    /// The features that a licence covers.
    /// </summary>
    public enum ClientFeatureType
    {
        Recording
    }
}
