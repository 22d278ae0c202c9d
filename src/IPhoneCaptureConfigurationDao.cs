/*
 * Data access for the single capture configuration row, which keeps a separate sync time for
 * calls, recordings and voicemails.
 */
using System;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for the single PhoneCaptureConfiguration row.
    /// </summary>
    public interface IPhoneCaptureConfigurationDao : IEntityObjectDao<PhoneCaptureConfiguration>
    {
        PhoneCaptureConfiguration Load();

        void UpdatePhoneSyncTime(DateTime syncTime);

        void UpdateRecordingSyncTime(DateTime syncTime);

        void UpdateVoicemailSyncTime(DateTime syncTime);
    }
}
