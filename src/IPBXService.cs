/*
 * Declares a PBX service contract that pages phone, recording and voicemail headers from a start
 * time, and loads a recording or voicemail file as a string.
 */
using System;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public interface IPBXService
    {
        ListResponse<PhoneHeader> LoadAllPhoneHeaders(DateTime startTime, int pageNumber);

        ListResponse<RecordingHeader> LoadAllRecordingHeaders(DateTime startTime, int pageNumber);

        ListResponse<VoicemailHeader> LoadAllVoicemailHeaders(DateTime startTime, int pageNumber);

        string LoadRecordingFile(RecordingHeader recordingHeader);

        string LoadVoicemailFile(VoicemailHeader voicemailHeader);

        /// <summary>
        /// Unlike the header loaders, this takes no start time or page number and returns a plain
        /// list instead of a ListResponse.
        /// </summary>
        IList<DialingPattern> LoadAllDialingPattern();
    }
}
