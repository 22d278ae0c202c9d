/*
 * Keeps phone, recording and voicemail headers in JSON files, with one Unprocessed.json and one
 * Failed.json for each kind, in folders supplied by the injected IPhoneFolder. Every add or remove
 * loads the whole file into a dictionary keyed by the header's id, changes it, and writes the
 * whole dictionary back, so each call is a full read-modify-write. The Load methods are the public
 * read path and also the first step of every change. A missing file reads as an empty dictionary,
 * so the first successful add creates the file.
 */
using System.Collections.Generic;
using System.IO;

using PELDEBEX.Library.CommonLibrary;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class HeaderDao : IHeaderDao
    {
        #region fields

        /// <summary>
        /// Supplies the six folder paths; file paths are rebuilt from it on every call, so a
        /// changed path property takes effect on the next call.
        /// </summary>
        private readonly IPhoneFolder phoneFolder;

        #endregion fields

        #region constructors

        public HeaderDao(IPhoneFolder phoneFolder)
        {
            this.phoneFolder = phoneFolder;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Merges phone headers into the unprocessed set, keyed by UniqueId. Indexer assignment
        /// replaces a stored header with the same UniqueId, and duplicates within the input keep
        /// the last one; e.g. stored {A}, input [A', B] gives {A', B}.
        /// </summary>
        public void AddUnprocessedList(IList<PhoneHeader> phoneHeaders)
        {
            // Null or empty input returns before any file is read or written, so no empty file is
            // created.
            if (phoneHeaders == null || phoneHeaders.Count == 0) return;

            IDictionary<string, PhoneHeader> items = LoadAllUnprocessedPhoneHeaders();

            foreach (var phoneHeader in phoneHeaders) items[phoneHeader.UniqueId] = phoneHeader;

            var filePath = Path.Combine(phoneFolder.PhoneUnprocessed, "Unprocessed.json");

            JsonUtils.ToJsonFile(items, filePath);
        }

        /// <summary>
        /// Drops one phone header by UniqueId and rewrites the file. An id that is not stored
        /// leaves the content unchanged, but the file is still written, which creates it when it
        /// was missing.
        /// </summary>
        public void RemoveUnprocessedPhoneHeader(PhoneHeader phoneHeader)
        {
            if (phoneHeader == null)return;

            IDictionary<string, PhoneHeader> unprocessedList = LoadAllUnprocessedPhoneHeaders();

            unprocessedList.Remove(phoneHeader.UniqueId);

            var filePath = Path.Combine(phoneFolder.PhoneUnprocessed, "Unprocessed.json");

            JsonUtils.ToJsonFile(unprocessedList, filePath);
        }

        /// <summary>
        /// Same merge as the unprocessed add but into the failed file; the unprocessed entries are
        /// left in place, so moving a header takes this call plus RemoveUnprocessedPhoneHeader.
        /// </summary>
        public void AddFailedList(IList<PhoneHeader> phoneHeaders)
        {
            if (phoneHeaders == null || phoneHeaders.Count == 0) return;

            IDictionary<string, PhoneHeader> items = LoadAllFailedPhoneHeaders();

            foreach (var phoneHeader in phoneHeaders) items[phoneHeader.UniqueId] = phoneHeader;

            var filePath = Path.Combine(phoneFolder.PhoneFailed, "Failed.json");

            JsonUtils.ToJsonFile(items, filePath);
        }

        /// <summary>
        /// Recording and voicemail headers are keyed by Id rather than UniqueId; otherwise the
        /// merge rules match the phone overload.
        /// </summary>
        public void AddUnprocessedList(IList<RecordingHeader> recordingHeaders)
        {
            if (recordingHeaders == null || recordingHeaders.Count == 0) return;

            IDictionary<string, RecordingHeader> items = LoadAllUnprocessedRecordingHeaders();

            foreach (var recordingHeader in recordingHeaders) items[recordingHeader.Id] = recordingHeader;

            var filePath = Path.Combine(phoneFolder.RecordingUnprocessed, "Unprocessed.json");

            JsonUtils.ToJsonFile(items, filePath);
        }

        /// <summary>
        /// Removes by Id from the recording unprocessed file and rewrites it, with the same
        /// missing-id and missing-file behaviour as the phone removal.
        /// </summary>
        public void RemoveUnprocessedRecordingHeader(RecordingHeader recordingHeader)
        {
            if (recordingHeader == null) return;

            IDictionary<string, RecordingHeader> unprocessedList = LoadAllUnprocessedRecordingHeaders();

            unprocessedList.Remove(recordingHeader.Id);

            var filePath = Path.Combine(phoneFolder.RecordingUnprocessed, "Unprocessed.json");

            JsonUtils.ToJsonFile(unprocessedList, filePath);
        }

        /// <summary>
        /// Merges into the recording failed file; the unprocessed copy is not removed here.
        /// </summary>
        public void AddFailedList(IList<RecordingHeader> recordingHeaders)
        {
            if (recordingHeaders == null || recordingHeaders.Count == 0) return;

            IDictionary<string, RecordingHeader> items = LoadAllFailedRecordingHeaders();

            foreach (var recordingHeader in recordingHeaders) items[recordingHeader.Id] = recordingHeader;

            var filePath = Path.Combine(phoneFolder.RecordingFailed, "Failed.json");

            JsonUtils.ToJsonFile(items, filePath);
        }

        public void AddUnprocessedList(IList<VoicemailHeader> voicemailHeaders)
        {
            if (voicemailHeaders == null || voicemailHeaders.Count == 0) return;

            IDictionary<string, VoicemailHeader> items = LoadAllUnprocessedVoicemailHeaders();

            foreach (var voicemailHeader in voicemailHeaders) items[voicemailHeader.Id] = voicemailHeader;

            var filePath = Path.Combine(phoneFolder.VoicemailUnprocessed, "Unprocessed.json");

            JsonUtils.ToJsonFile(items, filePath);
        }

        /// <summary>
        /// Removes by Id from the voicemail unprocessed file and always rewrites it once past the
        /// null check.
        /// </summary>
        public void RemoveUnprocessedVoicemailHeader(VoicemailHeader voicemailHeader)
        {
            if (voicemailHeader == null) return;

            IDictionary<string, VoicemailHeader> unprocessedList = LoadAllUnprocessedVoicemailHeaders();

            unprocessedList.Remove(voicemailHeader.Id);

            var filePath = Path.Combine(phoneFolder.VoicemailUnprocessed, "Unprocessed.json");

            JsonUtils.ToJsonFile(unprocessedList, filePath);
        }

        /// <summary>
        /// Merges into the voicemail failed file, keyed by Id, with later duplicates winning.
        /// </summary>
        public void AddFailedList(IList<VoicemailHeader> voicemailHeaders)
        {
            if (voicemailHeaders == null || voicemailHeaders.Count == 0) return;

            IDictionary<string, VoicemailHeader> items = LoadAllFailedVoicemailHeaders();

            foreach (var voicemailHeader in voicemailHeaders) items[voicemailHeader.Id] = voicemailHeader;

            var filePath = Path.Combine(phoneFolder.VoicemailFailed, "Failed.json");

            JsonUtils.ToJsonFile(items, filePath);
        }

        /// <summary>
        /// Returns the stored unprocessed phone headers, or a new empty dictionary when the file
        /// does not exist yet. The add and remove methods edit this result and save it back.
        /// </summary>
        public IDictionary<string, PhoneHeader> LoadAllUnprocessedPhoneHeaders()
        {
            var filePath = Path.Combine(phoneFolder.PhoneUnprocessed, "Unprocessed.json");

            if (!File.Exists(filePath))
            {
                return new Dictionary<string, PhoneHeader>();
            }

            // The file holds the whole dictionary as written by ToJsonFile, so the stored ids come
            // back as the keys.
            return JsonUtils.FromJsonFile<IDictionary<string, PhoneHeader>>(filePath);
        }

        /// <summary>
        /// Reads the phone failed file the same way, with an empty dictionary when it is absent.
        /// </summary>
        public IDictionary<string, PhoneHeader> LoadAllFailedPhoneHeaders()
        {
            var filePath = Path.Combine(phoneFolder.PhoneFailed, "Failed.json");

            if (!File.Exists(filePath))
            {
                return new Dictionary<string, PhoneHeader>();
            }

            return JsonUtils.FromJsonFile<IDictionary<string, PhoneHeader>>(filePath);
        }

        /// <summary>
        /// Recording unprocessed headers are keyed by Id; a missing file gives an empty dictionary.
        /// </summary>
        public IDictionary<string, RecordingHeader> LoadAllUnprocessedRecordingHeaders()
        {
            var filePath = Path.Combine(phoneFolder.RecordingUnprocessed, "Unprocessed.json");

            if (!File.Exists(filePath))
            {
                return new Dictionary<string, RecordingHeader>();
            }

            return JsonUtils.FromJsonFile<IDictionary<string, RecordingHeader>>(filePath);
        }

        public IDictionary<string, RecordingHeader> LoadAllFailedRecordingHeaders()
        {
            var filePath = Path.Combine(phoneFolder.RecordingFailed, "Failed.json");

            if (!File.Exists(filePath))
            {
                return new Dictionary<string, RecordingHeader>();
            }

            return JsonUtils.FromJsonFile<IDictionary<string, RecordingHeader>>(filePath);
        }

        public IDictionary<string, VoicemailHeader> LoadAllUnprocessedVoicemailHeaders()
        {
            var filePath = Path.Combine(phoneFolder.VoicemailUnprocessed, "Unprocessed.json");

            if (!File.Exists(filePath))
            {
                return new Dictionary<string, VoicemailHeader>();
            }

            return JsonUtils.FromJsonFile<IDictionary<string, VoicemailHeader>>(filePath);
        }

        /// <summary>
        /// Voicemail failed headers load from VoicemailFailed\Failed.json, with an empty dictionary
        /// when the file is absent.
        /// </summary>
        public IDictionary<string, VoicemailHeader> LoadAllFailedVoicemailHeaders()
        {
            var filePath = Path.Combine(phoneFolder.VoicemailFailed, "Failed.json");

            if (!File.Exists(filePath))
            {
                return new Dictionary<string, VoicemailHeader>();
            }

            return JsonUtils.FromJsonFile<IDictionary<string, VoicemailHeader>>(filePath);
        }

        #endregion methods
    }
}
