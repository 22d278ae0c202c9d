using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Implmenentation of the <see cref="IPropertyRelationDao"/> interface using an object relational mapping
    /// </summary>
    public class PropertyRelationDao : EntityObjectDao<PropertyRelation>, IPropertyRelationDao
    {
    }
}
