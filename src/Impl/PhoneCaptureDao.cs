using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Impl
{
    /// <summary>
    /// Implementation of the <see cref="IPhoneCaptureDao"/> interface using an object relational mapping
    /// </summary>
    public class PhoneCaptureDao : EntityObjectDao<PhoneCapture>, IPhoneCaptureDao
    {
    }
}
