using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for PhoneVoicemailCapture.
    /// </summary>
    public interface IPhoneVoicemailCaptureDao : IEntityObjectDao<PhoneVoicemailCapture>
    {
    }
}
