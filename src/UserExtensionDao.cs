using System;
using System.Linq;
using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class UserExtensionDao : EntityObjectDao<UserExtension>, IUserExtensionDao
    {
        /// <summary>
        /// Load all the extension data, and convert the list into a ILookup for easier data access
        /// </summary>
        public ILookup<string, Guid> LoadAllExtensions()
        {
            // Removed extensions are left out. An extension held by several users gives several
            // ids under one key, and an unknown extension gives an empty list rather than an
            // error.
            return GetQuery().Where(e => !e.IsRemoved).ToLookup(e => e.Extension, e => e.UserId);
        }
    }
}
