using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Impl
{
    /// <summary>
    /// Data access for PhoneCapture.
    /// </summary>
    public interface IPhoneCaptureDao : IEntityObjectDao<PhoneCapture>
    {
    }
}
