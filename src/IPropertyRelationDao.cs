using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for PropertyRelation.
    /// </summary>
    public interface IPropertyRelationDao : IEntityObjectDao<PropertyRelation>
    {
    }
}
