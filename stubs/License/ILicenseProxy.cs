// Stand-in for the licence client of the server cluster; the licence server is not here.
namespace PELDEBEX.ServerCluster.License
{
    /// <summary>
    /// Tells whether the cluster is licensed for a feature.
    /// </summary>
    public interface ILicenseProxy
    {
        bool HasFullLicense(ClientFeatureType featureType);
    }
}
