/*
 * Data access for Contact entities; all behaviour comes from the generic EntityObjectDao.
 */
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class ContactDao : EntityObjectDao<Contact>, IContactDao
    {
    }
}
