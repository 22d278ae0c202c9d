/*
 * Keeps call, recording and voicemail headers in two sets each, unprocessed and failed, with
 * matching add and load methods for each kind. IPhoneFolder names a folder for each set.
 */
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Keeps unprocessed and failed headers in JSON files.
    /// </summary>
    public interface IHeaderDao
    {
        /// <summary>
        /// The AddUnprocessedList and AddFailedList overloads are picked by the list's element
        /// type, so a list of PhoneHeader goes to the phone set.
        /// </summary>
        void AddUnprocessedList(IList<PhoneHeader> phoneHeaders);

        /// <summary>
        /// Only unprocessed headers can be removed one at a time; the interface offers no removal
        /// for failed headers.
        /// </summary>
        void RemoveUnprocessedPhoneHeader(PhoneHeader phoneHeader);

        void AddFailedList(IList<PhoneHeader> phoneHeaders);

        void AddUnprocessedList(IList<RecordingHeader> recordingHeaders);

        void RemoveUnprocessedRecordingHeader(RecordingHeader recordingHeader);

        void AddFailedList(IList<RecordingHeader> recordingHeaders);

        void AddUnprocessedList(IList<VoicemailHeader> voicemailHeaders);

        void RemoveUnprocessedVoicemailHeader(VoicemailHeader voicemailHeader);

        void AddFailedList(IList<VoicemailHeader> voicemailHeaders);

        IDictionary<string, PhoneHeader> LoadAllUnprocessedPhoneHeaders();

        IDictionary<string, PhoneHeader> LoadAllFailedPhoneHeaders();

        IDictionary<string, RecordingHeader> LoadAllUnprocessedRecordingHeaders();

        IDictionary<string, RecordingHeader> LoadAllFailedRecordingHeaders();

        IDictionary<string, VoicemailHeader> LoadAllUnprocessedVoicemailHeaders();

        IDictionary<string, VoicemailHeader> LoadAllFailedVoicemailHeaders();
    }
}
