using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Implementation of the <see cref="IPhoneRecordingCaptureDao"/> interface using an object relational mapping
    /// </summary>
    public class PhoneRecordingCaptureDao : EntityObjectDao<PhoneRecordingCapture>, IPhoneRecordingCaptureDao
    {
    }
}
