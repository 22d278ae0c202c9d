// Stand-in for the licence client of the server cluster; the licence server is not here, so
// every feature is refused.
namespace PELDEBEX.ServerCluster.License
{
    /// <summary>
    /// A licence client that always refuses.
    /// </summary>
    public class LicenseProxy : ILicenseProxy
    {
        public bool HasFullLicense(ClientFeatureType featureType)
        {
            return false;
        }
    }
}
