using System;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Moves files into the depot.
    /// </summary>
    public interface IBinaryFileService
    {
        Guid DepotFile(BinaryFileUploadType type, string path);
    }
}
