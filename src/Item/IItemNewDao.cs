/*
 * Data access for ItemNew, adding a lookup of every user's row for one item by its type and id.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Item
{
    /// <summary>
    /// Data access for ItemNew.
    /// </summary>
    public interface IItemNewDao : IEntityObjectDao<ItemNew>
    {
        IList<ItemNew> LoadAll(ItemType itemType, Guid itemId);
    }
}
