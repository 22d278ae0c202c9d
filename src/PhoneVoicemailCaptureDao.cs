using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Implementation of the <see cref="IPhoneVoicemailCaptureDao"/> interface using an object relational mapping
    /// </summary>
    public class PhoneVoicemailCaptureDao : EntityObjectDao<PhoneVoicemailCapture>, IPhoneVoicemailCaptureDao
    {
    }
}
