using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for PhoneRecordingCapture.
    /// </summary>
    public interface IPhoneRecordingCaptureDao : IEntityObjectDao<PhoneRecordingCapture>
    {
    }
}
