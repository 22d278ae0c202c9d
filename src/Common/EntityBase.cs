using System;

namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// What contacts and companies share.
    /// </summary>
    public abstract class EntityBase
    {
        public Guid Id { get; set; }

        public EntityType EntityType { get; set; }

        public string Name { get; set; }

        public Guid OwnerId { get; set; }
    }
}
