/*
 * Keeps a single phone capture configuration row and updates its phone, recording and voicemail
 * last-sync times. Each update method loads that row, changes one timestamp and writes it back
 * through the inherited Update.
 */
using System;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Implementation of the <see cref="IPhoneCaptureConfigurationDao"/> interface using an object relational mapping
    /// </summary>
    public class PhoneCaptureConfigurationDao : EntityObjectDao<PhoneCaptureConfiguration>, IPhoneCaptureConfigurationDao
    {        
        private readonly IGuid _guid;      

        /// <summary>
        /// Constructur
        /// </summary>
        public PhoneCaptureConfigurationDao(IGuid guid)
        {
            _guid = guid;
        }

        public PhoneCaptureConfiguration Load()
        {
            // The configuration is always fetched by the id that _guid.GetGuid(1) yields, so Load
            // does no search.
            return Get(_guid.GetGuid(1));
        }

        public void UpdatePhoneSyncTime(DateTime syncTime)
        {
            // Loading the row first keeps the other two sync times as stored, and syncTime is
            // written exactly as the caller passes it.
            var configuration = Load();

            configuration.PhoneLastSyncTime = syncTime;

            Update(configuration);
        }

        public void UpdateRecordingSyncTime(DateTime syncTime)
        {
            var configuration = Load();

            configuration.RecordingLastSynctTime = syncTime;

            Update(configuration);
        }

        public void UpdateVoicemailSyncTime(DateTime syncTime)
        {
            var configuration = Load();

            configuration.VoicemailLastSyncTime = syncTime;

            Update(configuration);
        }
    }
}
