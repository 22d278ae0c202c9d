using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Item
{
    /// <summary>
    /// Implementation of the <see cref="IItemNewDao"/> interface using an object relational mapping
    /// </summary>
    public class ItemNewDao : EntityObjectDao<ItemNew>, IItemNewDao
    {
        /// <summary>
        /// The items of every user for one item, such as a call.
        /// </summary>
        public IList<ItemNew> LoadAll(ItemType itemType, Guid itemId)
        {
            return GetQuery().Where(i => i.ItemType == itemType && i.ItemId == itemId).ToList();
        }
    }
}
