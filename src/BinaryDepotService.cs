/*
 * Passes the depot path and active depot id lookups straight through to the static
 * FileDepotManager, behind the IBinaryDepotService interface.
 */
using System;
using PELDEBEX.ServerCluster.BinaryFile;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Service for manipulating the depot
    /// </summary>
    public class BinaryDepotService : IBinaryDepotService
    {
        public string GetDepotPath()
        {
            return FileDepotManager.GetDepotPath();
        }

        public Guid GetActiveDepotId()
        {
            return FileDepotManager.GetActiveDepotId();
        }
    }
}
