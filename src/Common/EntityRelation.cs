using System;

namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// A relation between two entities.
    /// </summary>
    public class EntityRelation
    {
        public Guid Id { get; set; }
    }
}
