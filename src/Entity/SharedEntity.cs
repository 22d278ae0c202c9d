using System;

namespace PELDEBEX.ServerCluster.Entity
{
    /// <summary>
    /// Shares an entity with a user who does not own it.
    /// </summary>
    public class SharedEntity
    {
        public Guid Id { get; set; }

        public Guid EntityId { get; set; }

        public Guid UserId { get; set; }
    }
}
