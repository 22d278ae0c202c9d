/*
 * Data access for EntityRelation entities; all behaviour comes from the generic EntityObjectDao.
 */
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class EntityRelationDao : EntityObjectDao<EntityRelation>, IEntityRelationDao
    {
    }
}
