using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for BinaryFile.
    /// </summary>
    public interface IBinaryFileDao : IEntityObjectDao<Common.BinaryFile>
    {
    }
}
