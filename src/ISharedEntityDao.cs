using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for SharedEntity.
    /// </summary>
    public interface ISharedEntityDao : IEntityObjectDao<SharedEntity>
    {
    }
}
