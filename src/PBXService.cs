/*
 * Reads call, recording and voicemail records from the PBX HTTP API and downloads their audio into
 * temporary files. Each header loader builds a /cdr/ query with GetApiUrl and fetches it through
 * PBXUtils.GetResponse. It then deserializes the JSON, throws PBXResponseException when the Error
 * field is non-blank, and passes the data to a post-process step that normalizes numbers. Phone
 * and recording post-processing fetch the alias list through LoadAllDialingPattern on every call
 * and strip one prefix per number with PBXUtils.CleanPrefix. The only instance state is the API
 * base URL, built from the configuration on first use and cached. The file loaders pull base64
 * chunks by offset until the server returns an empty chunk or the header's size is reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Phone;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class PBXService : IPBXService
    {
        /// <summary>
        /// Supplies host, port, API version segment, temp folder and download chunk size; the temp
        /// folder and chunk size are read on every download, the rest only once by ApiPrefixUrl.
        /// </summary>
        private readonly IAudioVisualConfiguration _audioVisualConfiguration;
        /// <summary>
        /// Null until ApiPrefixUrl is first read; afterwards it holds the cached base URL for the
        /// life of this instance.
        /// </summary>
        private string _apiPrefixUrl;

        public PBXService(IAudioVisualConfiguration audioVisualConfiguration)
        {
            _audioVisualConfiguration = audioVisualConfiguration;
        }

        #region Helper

        private string ApiPrefixUrl
        {
            get { return _apiPrefixUrl ?? (_apiPrefixUrl = string.Format("http://{0}:{1}/api/v{2}", _audioVisualConfiguration.PBXHost, _audioVisualConfiguration.PBXPort, _audioVisualConfiguration.ApiPrefix)); }
        }

        /// <param name="end">
        /// if <paramref name="end"/> is <see cref="DateTime.MaxValue"/>, the end cap is not used. 
        /// This should be used for the scheduled process that get the latest information
        /// </param>
        private string GetApiUrl(string c, DateTime start, DateTime end, int pageSize, int pageNumber)
        {
            // DateTime.MaxValue and MinValue act as "no bound" markers: the matching query
            // parameter is left out entirely rather than sent as an extreme date.
            var isoEnd = end != DateTime.MaxValue ? string.Format("&end={0}", PBXUtils.ToISOTimeString(end)) : "";
            var isoStart = start != DateTime.MinValue ? string.Format("&begin={0}", PBXUtils.ToISOTimeString(start)) : "";
            // Example: c=dd with start MinValue, end MaxValue, size 50 and page 2 gives
            // {base}/cdr/?c=dd&size=50&page=2; the c value picks the record kind, and this class
            // passes dd, rd or vmd.
            return string.Format("{0}/cdr/?c={1}{2}{3}&size={4}&page={5}", ApiPrefixUrl, c, isoStart, isoEnd, pageSize, pageNumber);
        }


        #endregion Helper

        #region Phone

        /// <summary>
        /// Load all <see cref="PhoneHeader"/> between <paramref name="startTime"/> and <paramref name="endTime"/>
        /// </summary>
        internal ListResponse<PhoneHeader> LoadAllPhoneHeaders(DateTime startTime, DateTime endTime, int pageSize, int pageNumber)
        {
            var url = GetApiUrl("dd", startTime, endTime, pageSize, pageNumber);
            var response = PBXUtils.GetResponse(url);
            var pbxResponse = JsonUtils.FromJson<PBXResponse<PhoneHeader>>(response);
            // The error check comes before post-processing, so data from a failed response is
            // never normalized or returned; a null Data with no error ends in
            // ArgumentNullException from the post-process step.
            if (!string.IsNullOrWhiteSpace(pbxResponse.Error))
                throw new PBXResponseException(pbxResponse.Error);
            return PostProcessPhoneHeaderResponse(pbxResponse.Data, pbxResponse.Total);
        }

        /// <summary>
        /// Load all the <see cref="PhoneHeader"/> generated after <paramref name="startTime"/>
        /// </summary>
        public ListResponse<PhoneHeader> LoadAllPhoneHeaders(DateTime startTime, int pageNumber)
        {
            // Passing MaxValue drops the end bound and the page size comes from Constants, so
            // callers of this overload only page forward from a start time.
            return LoadAllPhoneHeaders(startTime, DateTime.MaxValue, Constants.PhoneHeaderPageSize, pageNumber);
        }

        /// <summary>
        /// Do some post process to the phone header, including cleaning the prefix
        /// </summary>
        internal ListResponse<PhoneHeader> PostProcessPhoneHeaderResponse(IList<PhoneHeader> phoneHeaders, int total)
        {
            if (phoneHeaders == null)
                throw new ArgumentNullException("phoneHeaders");

            // Fetched once per batch rather than per header, but each call to this method makes
            // its own /alias request.
            var dialingPatterns = LoadAllDialingPattern();

            foreach (var phoneHeader in phoneHeaders)
            {
                // A destination equal to s in any letter case is flagged and left otherwise
                // untouched; its caller and status are not filled in.
                if (string.Compare(phoneHeader.Destination, "s", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    phoneHeader.IsSkipped = true;
                    continue;
                }

                // Strips a wrapped form such as "*96712345#" down to "2345": Substring(5) drops
                // the four-character code plus one more character, and Length - 6 also drops the
                // trailing "#". A destination that is exactly "*967#" or "*561#" becomes empty and
                // is skipped below.
                if (phoneHeader.Destination.StartsWith("*967") && phoneHeader.Destination.EndsWith("#"))
                    phoneHeader.Destination = phoneHeader.Destination.Substring(5, Math.Max(0, phoneHeader.Destination.Length - 6));

                if (phoneHeader.Destination.StartsWith("*561") && phoneHeader.Destination.EndsWith("#"))
                    phoneHeader.Destination = phoneHeader.Destination.Substring(5, Math.Max(0, phoneHeader.Destination.Length - 6));

                // Removes at most one leading prefix, the first matching entry in list order, so
                // server aliases are tried before the fixed prefixes appended in
                // LoadAllDialingPattern.
                phoneHeader.Destination = PBXUtils.CleanPrefix(phoneHeader.Destination, dialingPatterns);

                // Skipped headers stay in the returned list with IsSkipped set, and the total
                // passed through from the server still counts them, so callers have to filter on
                // the flag.
                if (string.IsNullOrWhiteSpace(phoneHeader.Destination))
                {
                    phoneHeader.IsSkipped = true;
                    continue;
                }

                // Only reached for kept headers, so Caller and Status stay at their defaults on
                // skipped ones.
                phoneHeader.Caller = PBXUtils.GetCaller(phoneHeader.Clid);
                phoneHeader.Status = PBXUtils.GetPhoneStatus(phoneHeader.Disposition);
            }
            // Returns the same list instance, changed in place, with the server's total unchanged.
            return new ListResponse<PhoneHeader>(phoneHeaders, total);
        }

        #endregion Phone

        #region Recording

        /// <summary>
        /// Load all <see cref="RecordingHeader"/> generated after <paramref name="startTime"/>
        /// </summary>
        public ListResponse<RecordingHeader> LoadAllRecordingHeaders(DateTime startTime, int pageNumber)
        {
            // Same forward-paging shape as the phone overload, using the recording page size.
            return LoadAllRecordingHeaders(startTime, DateTime.MaxValue, Constants.RecordingHeaderPageSize, pageNumber);
        }


        /// <summary>
        /// Load all <see cref="RecordingHeader"/> between <paramref name="startTime"/> and <paramref name="endTime"/>
        /// </summary>
        internal ListResponse<RecordingHeader> LoadAllRecordingHeaders(DateTime startTime, DateTime endTime, int pageSize, int pageNumber)
        {
            var url = GetApiUrl("rd", startTime, endTime, pageSize, pageNumber);
            var response = PBXUtils.GetResponse(url);
            var pbxResponse = JsonUtils.FromJson<PBXResponse<RecordingHeader>>(response);
            if (!string.IsNullOrWhiteSpace(pbxResponse.Error))
                throw new PBXResponseException(pbxResponse.Error);
            return PostProcessRecordingHeaderResponse(pbxResponse.Data, pbxResponse.Total);
        }

        /// <summary>
        /// Do some post process to the recording header, including cleaning the prefix
        /// </summary>
        internal ListResponse<RecordingHeader> PostProcessRecordingHeaderResponse(IList<RecordingHeader> recordingHeaders, int total)
        {
            if (recordingHeaders == null)
                throw new ArgumentNullException("recordingHeaders");

            var dialingPatterns = LoadAllDialingPattern();

            foreach (var recordingHeader in recordingHeaders)
            {
                // Recordee has no s check and no empty-value skip: every header goes through the
                // unwrap and prefix steps and is returned.
                if (recordingHeader.Recordee.StartsWith("*967") && recordingHeader.Recordee.EndsWith("#"))
                    recordingHeader.Recordee = recordingHeader.Recordee.Substring(5, Math.Max(0, recordingHeader.Recordee.Length - 6));

                if (recordingHeader.Recordee.StartsWith("*561") && recordingHeader.Recordee.EndsWith("#"))
                    recordingHeader.Recordee = recordingHeader.Recordee.Substring(5, Math.Max(0, recordingHeader.Recordee.Length - 6));

                // The three-character forms are unwrapped without the Math.Max guard: Substring(3,
                // Length - 4) drops the prefix and the trailing #, so **9123# becomes 123 and **9#
                // becomes empty.
                if (recordingHeader.Recordee.StartsWith("**9") && recordingHeader.Recordee.EndsWith("#"))
                    recordingHeader.Recordee = recordingHeader.Recordee.Substring(3, recordingHeader.Recordee.Length - 4);

                if (recordingHeader.Recordee.StartsWith("*99") && recordingHeader.Recordee.EndsWith("#"))
                    recordingHeader.Recordee = recordingHeader.Recordee.Substring(3, recordingHeader.Recordee.Length - 4);

                // Applied after all four unwrap steps, so a bare prefix without a trailing # is
                // still removed here; for example, *99123 becomes 123.
                recordingHeader.Recordee = PBXUtils.CleanPrefix(recordingHeader.Recordee, dialingPatterns);
            }
            return new ListResponse<RecordingHeader>(recordingHeaders, total);
        }

        #endregion Recording

        #region Voicemail

        /// <summary>
        /// Load all <see cref="VoicemailHeader"/> between <paramref name="startTime"/> and <paramref name="endTime"/>
        /// </summary>
        internal ListResponse<VoicemailHeader> LoadAllVoicemailHeaders(DateTime startTime, DateTime endTime, int pageSize, int pageNumber)
        {
            var url = GetApiUrl("vmd", startTime, endTime, pageSize, pageNumber);
            var response = PBXUtils.GetResponse(url);
            var pbxResponse = JsonUtils.FromJson<PBXResponse<VoicemailHeader>>(response);
            if (!string.IsNullOrWhiteSpace(pbxResponse.Error))
                throw new PBXResponseException(pbxResponse.Error);
            return PostProcessVoicemailHeaderResponse(pbxResponse.Data, pbxResponse.Total);
        }

        /// <summary>
        /// Load all the <see cref="VoicemailHeader"/> generated after <paramref name="startTime"/>
        /// </summary>
        public ListResponse<VoicemailHeader> LoadAllVoicemailHeaders(DateTime startTime, int pageNumber)
        {
            return LoadAllVoicemailHeaders(startTime, DateTime.MaxValue, Constants.VoicemailHeaderPageSize, pageNumber);
        }

        /// <summary>
        /// Do some post process to the voicemail header, including cleaning the prefix
        /// </summary>
        internal ListResponse<VoicemailHeader> PostProcessVoicemailHeaderResponse(IList<VoicemailHeader> voicemailHeaders, int total)
        {
            if (voicemailHeaders == null)
                throw new ArgumentNullException("voicemailHeaders");

            // Unlike the other post-process steps, no dialing patterns are loaded and no number is
            // cleaned; only the caller id text is parsed into a Caller.
            foreach (var voicemailHeader in voicemailHeaders)
            {                
                voicemailHeader.Caller = PBXUtils.GetCaller(voicemailHeader.CallerId);
            }
            return new ListResponse<VoicemailHeader>(voicemailHeaders, total);
        }
        #endregion Voicemail

        #region File

        public string LoadRecordingFile(RecordingHeader recordingHeader)
        {
            if (recordingHeader == null)
                throw new ArgumentNullException("recordingHeader");

            var folder = _audioVisualConfiguration.TempPath;
            var fileName = string.Format("{0}.{1}", Guid.NewGuid(), recordingHeader.FileExt);
            // A fresh Guid name under TempPath keeps separate downloads from colliding; the path
            // is returned to the caller and nothing here deletes the file.
            var file = Path.Combine(folder, fileName);

            // Chunk size requested per call; the server may return fewer bytes, so the offset
            // advances by the number of bytes actually decoded.
            long packetSize = _audioVisualConfiguration.PacketSize;
            int offset = 0;

            var prefixUrl = ApiPrefixUrl;
            // If an exception is thrown mid-download, the using block closes the stream but the
            // partly written file stays on disk.
            using (var fileStream = new FileStream(file, FileMode.Create))
            {
                // A do-while, so at least one chunk is requested even when Size is zero. Example:
                // Size 250000 and PacketSize 100000 request start=0, 100000 and 200000, stopping
                // once offset reaches 250000 if each chunk is full.
                do
                {
                    var url = string.Format("{0}/rd/{1}/?start={2}&size={3}", prefixUrl, recordingHeader.Id, offset, packetSize);

                    var response = PBXUtils.GetResponse(url);
                    var pbxResponse = JsonUtils.FromJson<PBXDataResponse>(response);
                    if (!string.IsNullOrWhiteSpace(pbxResponse.Error))
                        throw new PBXResponseException(pbxResponse.Error);

                    // Decoding happens before the DataSize check, so an invalid base64 payload
                    // throws even on the final empty chunk.
                    var newContent = Convert.FromBase64String(pbxResponse.Data.Data);
                    // A DataSize of zero ends the loop early, which covers a header Size larger
                    // than what the server holds.
                    if (pbxResponse.Data.DataSize == 0)
                    {
                        break;
                    }
                    fileStream.Write(newContent, 0, newContent.Length);
                    offset += newContent.Length;
                } while (offset < recordingHeader.Size);
            }
            return file;
        }

        /// <summary>
        /// Same chunked download as LoadRecordingFile, against the /vmd/ endpoint with the
        /// voicemail id and size.
        /// </summary>
        public string LoadVoicemailFile(VoicemailHeader voicemailHeader)
        {
            if (voicemailHeader == null)
                throw new ArgumentNullException("voicemailHeader");

            var folder = _audioVisualConfiguration.TempPath;
            var fileName = string.Format("{0}.{1}", Guid.NewGuid(), voicemailHeader.FileExt);
            var file = Path.Combine(folder, fileName);

            int offset = 0;
            long packetSize = _audioVisualConfiguration.PacketSize;

            var prefixUrl = ApiPrefixUrl;

            using (var fileStream = new FileStream(file, FileMode.Create))
            {
                do
                {
                    var url = string.Format("{0}/vmd/{1}/?start={2}&size={3}", prefixUrl, voicemailHeader.Id, offset, packetSize);

                    var response = PBXUtils.GetResponse(url);
                    var pbxResponse = JsonUtils.FromJson<PBXDataResponse>(response);
                    if (!string.IsNullOrWhiteSpace(pbxResponse.Error))
                        throw new PBXResponseException(pbxResponse.Error);

                    var newContent = Convert.FromBase64String(pbxResponse.Data.Data);
                    if (pbxResponse.Data.DataSize == 0)
                    {
                        break;
                    }
                    fileStream.Write(newContent, 0, newContent.Length);
                    offset += newContent.Length;
                } while (offset < voicemailHeader.Size);
            }
            return file;
        }

        #endregion File

        #region LoadAllDialingPattern

        /// <summary>
        /// Load all the <see cref="DialingPattern"/> that we should clean on the front of the destination
        /// </summary>
        public IList<DialingPattern> LoadAllDialingPattern()
        {
            var url = string.Format("{0}/alias", ApiPrefixUrl);
            var response = PBXUtils.GetResponse(url);
            var pbxResponse = JsonUtils.FromJson<PBXResponse<DialingPattern>>(response);
            if (!string.IsNullOrWhiteSpace(pbxResponse.Error))
                throw new PBXResponseException(pbxResponse.Error);
            // Entries with a blank Prefix are dropped, because CleanPrefix only skips null
            // prefixes and an empty one would match every destination.
            var result = pbxResponse.Data.Where(e => !string.IsNullOrWhiteSpace(e.Prefix)).ToList();

            // Appended after the server aliases, so CleanPrefix tries server prefixes first and
            // uses these only when none of those matched.
            result.Add(new DialingPattern() { Prefix = "**9" });
            result.Add(new DialingPattern() { Prefix = "*561" });
            result.Add(new DialingPattern() { Prefix = "*967" });
            result.Add(new DialingPattern() { Prefix = "*99" });
            result.Add(new DialingPattern() { Prefix = "*561" });
            return result;
        }

        #endregion LoadAllDialingPattern
    }
}
