using System;

namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// Ties a property such as a phone number to an entity.
    /// </summary>
    public class PropertyRelation
    {
        public Guid Id { get; set; }

        public Guid PropertyId { get; set; }

        public EntityType EntityType { get; set; }

        public Guid EntityId { get; set; }
    }
}
