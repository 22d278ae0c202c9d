/*
 * Marks an item, such as a call, as new for one user, with its direction, whether it has relations
 * and whether it was read. IItemNewDao stores these rows, and IMessageService sends messages from
 * them.
 */
using System;

namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// An item that is new to a user.
    /// </summary>
    public class ItemNew
    {
        public ItemNew()
        {
        }

        /// <summary>
        /// This constructor sets every property except Id, which stays Guid.Empty.
        /// </summary>
        public ItemNew(Guid userId, ItemType itemType, Guid itemId, ItemDirection direction, bool hasRelations, bool isRead)
        {
            UserId = userId;
            ItemType = itemType;
            ItemId = itemId;
            Direction = direction;
            HasRelations = hasRelations;
            IsRead = isRead;
        }

        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public ItemType ItemType { get; set; }

        public Guid ItemId { get; set; }

        public ItemDirection Direction { get; set; }

        public bool HasRelations { get; set; }

        public bool IsRead { get; set; }
    }
}
