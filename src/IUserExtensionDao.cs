using System;
using System.Linq;
using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for user extensions.
    /// </summary>
    public interface IUserExtensionDao : IEntityObjectDao<UserExtension>
    {
        ILookup<string, Guid> LoadAllExtensions();
    }
}
