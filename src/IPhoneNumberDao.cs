using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for PhoneNumber.
    /// </summary>
    public interface IPhoneNumberDao : IEntityObjectDao<PhoneNumber>
    {
    }
}
