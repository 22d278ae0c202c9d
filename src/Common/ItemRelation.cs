/*
 * Ties one item, such as a call, to one contact or company. It names both sides by type and id and
 * carries the item's direction, and IItemRelationDao stores it.
 */
using System;

namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// Ties an item to an entity such as a contact.
    /// </summary>
    public class ItemRelation
    {
        public ItemRelation()
        {
        }

        /// <summary>
        /// This constructor sets every property except Id, which stays Guid.Empty.
        /// </summary>
        public ItemRelation(EntityType entityType, Guid entityId, ItemType itemType, Guid itemId, ItemDirection direction)
        {
            EntityType = entityType;
            EntityId = entityId;
            ItemType = itemType;
            ItemId = itemId;
            Direction = direction;
        }

        public Guid Id { get; set; }

        public EntityType EntityType { get; set; }

        public Guid EntityId { get; set; }

        public ItemType ItemType { get; set; }

        public Guid ItemId { get; set; }

        public ItemDirection Direction { get; set; }
    }
}
