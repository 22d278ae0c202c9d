using System;
using System.Configuration;

namespace PELDEBEX.ServerCluster.BinaryFile
{
    /// <summary>
    /// Reads the file depot from the app settings DepotPath and ActiveDepotId.
    /// </summary>
    public static class FileDepotManager
    {
        public static string GetDepotPath()
        {
            return ConfigurationManager.AppSettings["DepotPath"];
        }

        public static Guid GetActiveDepotId()
        {
            return Guid.Parse(ConfigurationManager.AppSettings["ActiveDepotId"]);
        }
    }
}
