/*
 * Binds the generic entity DAO to PhoneNumber rows, adding no members.
 */
using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class PhoneNumberDao : EntityObjectDao<PhoneNumber>, IPhoneNumberDao
    {
    }
}
