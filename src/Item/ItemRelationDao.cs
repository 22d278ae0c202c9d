using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Item
{
    /// <summary>
    /// Implementation of the <see cref="IItemRelationDao"/> interface using an object relational mapping
    /// </summary>
    public class ItemRelationDao : EntityObjectDao<ItemRelation>, IItemRelationDao
    {
    }
}
