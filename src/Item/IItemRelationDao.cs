using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Item
{
    /// <summary>
    /// Data access for ItemRelation.
    /// </summary>
    public interface IItemRelationDao : IEntityObjectDao<ItemRelation>
    {
    }
}
