using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for EntityRelation.
    /// </summary>
    public interface IEntityRelationDao : IEntityObjectDao<EntityRelation>
    {
    }
}
