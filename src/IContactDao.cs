using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for Contact.
    /// </summary>
    public interface IContactDao : IEntityObjectDao<Contact>
    {
    }
}
