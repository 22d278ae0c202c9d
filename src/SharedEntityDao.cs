using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Implmenentation of the <see cref="ISharedEntityDao"/> interface using an object relational mapping
    /// </summary>
    public class SharedEntityDao : EntityObjectDao<SharedEntity>, ISharedEntityDao
    {
    }
}
