using System;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Tells where the file depot is.
    /// </summary>
    public interface IBinaryDepotService
    {
        string GetDepotPath();

        Guid GetActiveDepotId();
    }
}
