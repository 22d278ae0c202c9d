/*
 * Pulls call, recording and voicemail headers from the PBX service page by page, and turns them
 * into stored Phone records, item relations, new-item entries and messages for the users whose
 * extensions took part. Process drives one run in a fixed order: phone headers, then recording
 * headers (only under a full Recording license), then voicemail headers. The recording and
 * voicemail stages first retry headers that were parked as unprocessed earlier, then page forward
 * from a sync time kept in PhoneCaptureConfiguration. Each page moves that sync time to the latest
 * end time seen before the page was read, and the next request starts again at page one. Work on
 * each header runs in a shared RepeatableRead transaction together with a capture record, so later
 * pages and runs skip headers already done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using log4net;

using Spring.Transaction;
using Spring.Transaction.Support;

using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.AudioVisual.Impl;
using PELDEBEX.ServerCluster.AudioVisual.Item;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Phone;
using PELDEBEX.ServerCluster.Message;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Keeps no state of its own between runs apart from the injected services; progress lives in
    /// the capture tables, the header store and the stored sync times.
    /// </summary>
    public class AudioVisualService : IAudioVisualService 
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private readonly IPhoneCaptureDao phoneCaptureDao;
        private readonly IPhoneRecordingCaptureDao phoneRecordingCaptureDao;
        private readonly IPhoneVoicemailCaptureDao phoneVoicemailCaptureDao;
        private readonly IPhoneDao phoneDao;
        private readonly IItemNewDao itemNewDao;
        private readonly IItemRelationDao itemRelationDao;
        private readonly IBinaryFileService binaryFileService;
        private readonly IMessageService messageService;
        private readonly ILicenseProxy licenseProxy;
        private readonly IUserExtensionDao userExtensionDao;
        private readonly IPhoneNumberService phoneNumberService;
        /// <summary>
        /// Built in the constructor and shared by every per-header unit of work; an exception
        /// thrown inside Execute rolls back everything that unit saved, including its capture
        /// record.
        /// </summary>
        private readonly TransactionTemplate transactionTemplate;
        private readonly IHeaderDao headerDao;
        private readonly IPhoneCaptureConfigurationDao phoneCaptureConfigurationDao;
        private readonly IPBXService pbxService;

        public AudioVisualService(IPlatformTransactionManager transactionManager, IHeaderDao headerDao,
                                  IPhoneCaptureConfigurationDao phoneCaptureConfigurationDao, IPBXService pbxService, 
                                  IPhoneCaptureDao phoneCaptureDao, IPhoneRecordingCaptureDao phoneRecordingCaptureDao, IPhoneVoicemailCaptureDao phoneVoicemailCaptureDao, 
                                  IUserExtensionDao userExtensionDao, IPhoneNumberService phoneNumberService, IPhoneDao phoneDao, 
                                  IItemNewDao itemNewDao, IItemRelationDao itemRelationDao, IBinaryFileService binaryFileService,
                                  IMessageService messageService,  ILicenseProxy licenseProxy)
        {
            transactionTemplate = new TransactionTemplate(transactionManager);
            // The isolation level applies to every Execute call below, so rows read inside one
            // header's transaction cannot be changed by other transactions until it commits or
            // rolls back.
            transactionTemplate.TransactionIsolationLevel = System.Data.IsolationLevel.RepeatableRead;
            
            this.headerDao = headerDao;
            this.phoneCaptureConfigurationDao = phoneCaptureConfigurationDao;
            this.pbxService = pbxService;
            
            this.phoneCaptureDao = phoneCaptureDao;
            this.phoneRecordingCaptureDao = phoneRecordingCaptureDao;
            this.phoneVoicemailCaptureDao = phoneVoicemailCaptureDao;
            
            this.phoneDao = phoneDao;
            this.itemNewDao = itemNewDao;
            this.itemRelationDao = itemRelationDao;
            this.binaryFileService = binaryFileService;
            this.messageService = messageService;
            
            this.licenseProxy = licenseProxy;
            this.userExtensionDao = userExtensionDao;
            this.phoneNumberService = phoneNumberService; 
        }
        
        /// <summary>
        /// Process PhoneHeaders, RecordingHeaders and VoicemailHeaders
        /// </summary>
        public void Process()
        {
            // The configuration is read once per run; its three sync times are the starting points
            // for the paged loops, which write advanced values back through the same DAO.
            PhoneCaptureConfiguration captureConfiguration = phoneCaptureConfigurationDao.Load();

            //--- Process PhoneHeaders ---
            ProcessPhoneHeaders(captureConfiguration.PhoneLastSyncTime);
            
            // Without a full Recording license, neither stored nor new recording headers are
            // touched, and the recording sync time stays where it is.
            if (licenseProxy.HasFullLicense(ClientFeatureType.Recording))
            {
                //--- Process UnprocessedRecordingHeaders ---
                var unprocessedRecordingHeaders = headerDao.LoadAllUnprocessedRecordingHeaders();
                // Stored headers are retried first; the end time this call returns is discarded,
                // so retries never move the recording sync time.
                ProcessRecordingHeaders(unprocessedRecordingHeaders.Values);
                
                //--- Process RecordingHeaders ---
                ProcessRecordingHeaders(captureConfiguration.RecordingLastSynctTime);                
            }
                                    
            //--- Process UnprocessedVoicemailHeaders ---
            var unprocessedVoicemailHeaders = headerDao.LoadAllUnprocessedVoicemailHeaders();
            // Same retry step as for recordings, but it runs without any license check.
            ProcessVoicemailHeaders(unprocessedVoicemailHeaders.Values);

            //--- Process VoicemailHeaders ---
            ProcessVoicemailHeaders(captureConfiguration.VoicemailLastSyncTime);
        }

        /// <summary>
        /// Process PhoneHeaders continually until we've processed all.
        /// </summary>
        /// <param name="startTime"></param>
        public virtual void ProcessPhoneHeaders(DateTime startTime)
        {
            // Page numbers start at 1 as passed to LoadAllPhoneHeaders; pg goes back to 1 whenever
            // the start time moves.
            int pg = 1;
            // Extensions are loaded once for the whole run and are looked up below by the raw
            // source and destination numbers, so extensions added during the run are seen only on
            // a later run.
            var allExtensions = userExtensionDao.LoadAllExtensions();
            while (true)
            {
                ListResponse<PhoneHeader> listResponse = pbxService.LoadAllPhoneHeaders(startTime, pg);
                // Capture ids are reloaded for every page, so headers saved on earlier pages are
                // skipped; ToDictionary throws if two stored captures share a PhoneId.
                IDictionary<string, string> phoneCaptures = phoneCaptureDao.LoadAll().ToDictionary(p => p.PhoneId, p => p.PhoneId);

                IList<PhoneHeader> unprocessedList = new List<PhoneHeader>();
                IList<PhoneHeader> failedList = new List<PhoneHeader>();
                // allEndTime becomes the latest end time on this page that is still before
                // maxEndTime, and stays MinValue if no header qualifies.
                DateTime allEndTime = DateTime.MinValue;
                // Fixed before the page is scanned, so calls whose end time is after the current
                // UTC time never move the cursor past the present.
                DateTime maxEndTime = DateTime.UtcNow;

                foreach (PhoneHeader phoneHeader in listResponse.Data)
                {
                    // Every header on the page counts here, including ones already captured or
                    // skipped, so a page that holds only known headers still advances the cursor.
                    if (allEndTime < phoneHeader.EndTime && phoneHeader.EndTime < maxEndTime)
                    {
                        allEndTime = phoneHeader.EndTime;
                    }

                    if (phoneCaptures.ContainsKey(phoneHeader.UniqueId))
                    {
                        continue;
                    }
                    else
                    {
                        // A skipped header gets only a capture record, so it is never looked at
                        // again. If that save fails, the error is only logged and the header is
                        // not put on the failed list.
                        if (phoneHeader.IsSkipped)
                        {
                            try
                            {
                                PhoneCapture phoneCapture = new PhoneCapture();
                                phoneCapture.PhoneId = phoneHeader.UniqueId;
                                phoneCaptureDao.Save(phoneCapture);
                            }
                            catch (Exception ex)
                            {
                                log.Error(string.Format("Failed to Process PhoneHeader={0} when skipped", phoneHeader.UniqueId), ex);
                            }
                            continue;
                        }

                        //Add PhoneRecord, ItemNew With Transaction Service
                        var srcUserIds = allExtensions[phoneHeader.Source].ToList();
                        var destUserIds = allExtensions[phoneHeader.Destination].ToList();

                        if (srcUserIds.Count > 0 || destUserIds.Count > 0)
                        {                        
                            log.DebugFormat("\r\nStart to process phoneHeader.UniqueId=[{0}]", phoneHeader.UniqueId);
                            log.DebugFormat("\r\nStart to process phoneHeader.StartTime=[{0}]", phoneHeader.StartTime);
                            
                            // When a Phone with the same start, duration and numbers already
                            // exists, processing ends with no capture record, so the header is
                            // checked again whenever its page is read again.
                            if (phoneDao.Exists(phoneHeader.StartTime, phoneHeader.Duration, phoneHeader.Source, phoneHeader.Destination))
                            {
                                continue;
                            }
                        
                            try
                            {
                                // ProcessPhoneHeader and the capture save commit or roll back
                                // together. If anything throws, no Phone rows or capture are kept
                                // and the header goes to the failed list.
                                transactionTemplate.Execute(delegate
                                    {
                                        //Process PhoneHeader
                                        ProcessPhoneHeader(phoneHeader, srcUserIds, destUserIds);

                                        //Save PhoneCapture
                                        PhoneCapture phoneCapture = new PhoneCapture();                                        
                                        phoneCapture.PhoneId = phoneHeader.UniqueId;                                        
                                        return phoneCaptureDao.Save(phoneCapture);
                                    });
                            }
                            catch (Exception ex)
                            {
                                log.Error(string.Format("Failed to Process PhoneHeader={0}", phoneHeader.UniqueId), ex);
                                failedList.Add(phoneHeader);
                            }
                        }
                        else
                        {
                            // With no extension on either side, the header is handed over as
                            // unprocessed instead of being captured.
                            unprocessedList.Add(phoneHeader);
                        }
                    }
                }

                // Both lists are handed over once per page, even when they are empty.
                headerDao.AddUnprocessedList(unprocessedList);
                headerDao.AddFailedList(failedList);

                // Example: start 10:00 and the latest qualifying end 10:05, so the cursor becomes
                // 10:05, is persisted, and the next request asks for page 1 from 10:05. If no end
                // time is later than the cursor, the start time is kept and the next page is
                // requested.
                if (allEndTime > startTime)
                {
                    startTime = allEndTime;                    
                    phoneCaptureConfigurationDao.UpdatePhoneSyncTime(startTime);
                    pg = 1;
                }
                else
                {
                    pg++;
                }

                // Stop test: (pg − 2) full pages come before the page just read. Take page size
                // 100, Total 250 and a cursor that never moves: page 3 returns 50 rows and pg is
                // then 4, so 2·100 + 50 = 250 ≥ 250 ends the loop. After a cursor move pg is 1,
                // giving count − 100, which is at most zero for a page no larger than the page
                // size, so the loop goes on. An empty page with Total 0 stops at once.
                if ((pg - 2) * Constants.PhoneHeaderPageSize + listResponse.Data.Count >= listResponse.Total)
                {
                    break;
                }
            }
        }
        
        /// <summary>
        /// Process PhoneHeader
        /// </summary>
        /// <param name="phoneHeader"></param>
        /// <param name="srcUserIds"></param>
        /// <param name="destUserIds"></param>
        public virtual void ProcessPhoneHeader(PhoneHeader phoneHeader, IList<Guid> srcUserIds, IList<Guid> destUserIds)
        {
            // All three arguments are required; an empty user list is allowed and simply skips its
            // loop.
            if (phoneHeader == null)
                throw new ArgumentNullException("phoneHeader");

            if (srcUserIds == null)
                throw new ArgumentNullException("srcUserIds");

            if (destUserIds == null)
                throw new ArgumentNullException("destUserIds");

            // These parts are filled by the two ParsePhoneNumber calls below and later used to
            // build PhoneNumber lookups. parseFlag is passed to both calls, so whatever the first
            // call writes to it is visible to the second.
            string srcCountryCode = null, srcAreaCode = null, srcLocalNumber = null, srcExtension = null;
            string destCountryCode = null, destAreaCode = null, destLocalNumber = null, destExtension = null;
            bool parseFlag = false;

            // One Phone object is built for each header. EndTime is StartTime plus Duration
            // seconds: for example, 09:00:00 with Duration 95 gives 09:01:35. The parsed numbers
            // are stored next to the raw header numbers.
            PELDEBEX.ServerCluster.Phone.Phone phone = new PELDEBEX.ServerCluster.Phone.Phone
            {
                StartTime = phoneHeader.StartTime,
                EndTime = phoneHeader.StartTime.AddSeconds(phoneHeader.Duration),
                Duration = phoneHeader.Duration,
                SourceNumber = phoneHeader.Source,
                CallerName = phoneHeader.Caller.Name,
                CallerNumber = Format.ParsePhoneNumber(phoneHeader.Source, ref srcCountryCode, ref srcAreaCode, ref srcLocalNumber, ref srcExtension, ref parseFlag, false),
                DestinationNumber = phoneHeader.Destination,
                CalleeNumber = Format.ParsePhoneNumber(phoneHeader.Destination, ref destCountryCode, ref destAreaCode, ref destLocalNumber, ref destExtension, ref parseFlag, false),
                Status = phoneHeader.Status
            };

            //loop every srcUserIds
            int userCount = 0;
            // Each source user gets an outgoing item; the destination parts parsed above are
            // looked up among that user's own entities.
            foreach (Guid srcUserId in srcUserIds)
            {
                PhoneNumber destNumber = new PhoneNumber(destCountryCode, destAreaCode, destLocalNumber, destExtension);
                IList<EntityBase> entities = phoneNumberService.FindEntities(srcUserId, destNumber);

                // With no destination users, the callee name comes from this source user's first
                // matching entity. With destination users it comes from the first of them, so it
                // comes out the same on every pass.
                if (destUserIds.Count == 0 && entities.Count > 0)
                {
                    phone.CalleeName = phoneNumberService.GetName(entities[0]);
                }
                else if (destUserIds.Count > 0)
                {
                    phone.CalleeName = phoneNumberService.GetName(destUserIds[0]);
                }

                phone.OwnerId = srcUserId;
                // The owner is set to the current source user before each save, and the returned
                // Phone replaces the local one, so later steps use its Id.
                phone = phoneDao.Save(phone);

                foreach (EntityBase entity in entities)
                {
                    // Each matched entity gets an outgoing relation to this Phone.
                    ItemRelation itemRelation = new ItemRelation(entity.EntityType, entity.Id, ItemType.Phone, phone.Id, ItemDirection.Out);
                    itemRelationDao.Save(itemRelation);
                }

                bool hasRelations = entities.Count > 0;
                // The last constructor argument is true for source users and false for the
                // destination users below.
                ItemNew itemNew = new ItemNew(srcUserId, ItemType.Phone, phone.Id, ItemDirection.Out, hasRelations, true);
                itemNewDao.Save(itemNew);
                // This counts the users given an item for this call; the check after the loops uses it.
                userCount++;
                // The message goes out inside the caller's transaction, before the capture record
                // is saved.
                messageService.SendMessage(itemNew, phone);
            }

            //loop every destUserIds
            foreach (Guid destUserId in destUserIds)
            {
                PhoneNumber srcNumber = new PhoneNumber(srcCountryCode, srcAreaCode, srcLocalNumber, srcExtension);
                IList<EntityBase> entities = phoneNumberService.FindEntities(destUserId, srcNumber);

                // A callee name set in the source loop is kept; otherwise the first destination
                // user reached with a blank name supplies it.
                if (String.IsNullOrWhiteSpace(phone.CalleeName))
                    phone.CalleeName = phoneNumberService.GetName(destUserId);

                // The Phone is saved here only while its Id is still Guid.Empty, as when
                // srcUserIds is empty. In that case the first destination user becomes owner, and
                // later ones share that Phone.
                if (phone.Id == Guid.Empty)
                {
                    phone.OwnerId = destUserId;
                    phone = phoneDao.Save(phone);
                }

                foreach (EntityBase entity in entities)
                {
                    ItemRelation itemRelation = new ItemRelation(entity.EntityType, entity.Id, ItemType.Phone, phone.Id, ItemDirection.In);
                    itemRelationDao.Save(itemRelation);
                }

                bool hasRelations = entities.Count > 0;
                ItemNew itemNew = new ItemNew(destUserId, ItemType.Phone, phone.Id, ItemDirection.In, hasRelations, false);
                itemNewDao.Save(itemNew);
                userCount++;
                messageService.SendMessage(itemNew, phone);
            }
            // More than one user received an item (for example, one source and one destination
            // user gives 2), so the Phone is stored with no single owner. This Update also saves a
            // callee name set after the last save.
            if (userCount > 1)
            {
                phone.OwnerId = Guid.Empty;
                phoneDao.Update(phone);
            }
        }

        /// <summary>
        /// Process RecordingHeaders continually until we've processed all
        /// </summary>
        /// <param name="startTime"></param>
        public virtual void ProcessRecordingHeaders(DateTime startTime)
        {
            // Same paging scheme as ProcessPhoneHeaders; the batch overload below supplies the
            // latest qualifying end time.
            int pg = 1;
            while (true)
            {
                ListResponse<RecordingHeader> listResponse = pbxService.LoadAllRecordingHeaders(startTime, pg);
                // MinValue comes back when no header on the page qualifies, which leaves the
                // cursor unchanged and moves on to the next page.
                DateTime maxEndTime = ProcessRecordingHeaders(listResponse.Data);

                if (maxEndTime > startTime)
                {
                    startTime = maxEndTime;
                    phoneCaptureConfigurationDao.UpdateRecordingSyncTime(startTime);
                    pg = 1;
                }
                else
                {
                    pg++;
                }                

                // Same stop test as in ProcessPhoneHeaders, using the recording page size.
                if ((pg - 2) * Constants.RecordingHeaderPageSize + listResponse.Data.Count >= listResponse.Total)
                {
                    break;
                }
            }            
        }
        
        /// <summary>
        /// Process RecordingHeaders
        /// </summary>
        /// <param name="recordingHeaders"></param>
        public DateTime ProcessRecordingHeaders(ICollection<RecordingHeader> recordingHeaders)
        {
            //Filter processed Calls
            IDictionary<string, string> phoneRecordingCaptures = phoneRecordingCaptureDao.LoadAll().ToDictionary(p => p.PhoneRecordingId, p => p.PhoneRecordingId);
            IList<RecordingHeader> failedList = new List<RecordingHeader>();
            IList<RecordingHeader> unprocessedList = new List<RecordingHeader>();            
            
            // Unlike the phone loop, already captured headers are skipped before the end-time
            // check, so only headers attempted in this call can move the cursor.
            var maxEndTime = DateTime.UtcNow;
            var allEndTime = DateTime.MinValue;

            foreach (RecordingHeader recordingHeader in recordingHeaders)
            {
                //If processed, remove from db
                if (phoneRecordingCaptures.ContainsKey(recordingHeader.Id))
                {
                    // A header captured in an earlier run may still sit in the unprocessed store;
                    // it is removed from there and nothing else is done.
                    headerDao.RemoveUnprocessedRecordingHeader(recordingHeader);
                    continue;
                }
                else 
                {
                    try
                    {
                        //--- Process RecordingHeader ---
                        transactionTemplate.Execute(delegate
                        {
                            // False means no matching Phone exists yet, so the header is parked as
                            // unprocessed and a later run can retry it once the call has been
                            // stored.
                            bool processed = ProcessRecordingHeader(recordingHeader);
                            if (processed)
                            {
                                // Save PhoneRecordingCapture
                                PhoneRecordingCapture captureRecord = new PhoneRecordingCapture();
                                captureRecord.PhoneRecordingId = recordingHeader.Id;
                                // The capture save and the removal from the unprocessed store
                                // share the transaction with the Phone update, so all of them roll
                                // back together.
                                phoneRecordingCaptureDao.Save(captureRecord);
                                
                                //Remove from unprocessed list
                                headerDao.RemoveUnprocessedRecordingHeader(recordingHeader);
                            }
                            else                            
                                unprocessedList.Add(recordingHeader);                            
                            
                            return null;
                        });
                    }
                    catch (Exception ex)
                    {
                        log.Error(string.Format("Failed to Process RecordingHeader={0}", recordingHeader.Id), ex);
                        // A header that throws is handed over as failed; it has no capture record,
                        // so a later pass can pick it up again.
                        failedList.Add(recordingHeader);
                    }

                    // Find DateTime to sync later
                    if (allEndTime < recordingHeader.EndTime && recordingHeader.EndTime < maxEndTime)
                    {
                        allEndTime = recordingHeader.EndTime;
                    }

                }
            }

            headerDao.AddUnprocessedList(unprocessedList);
            headerDao.AddFailedList(failedList);

            // The paged caller uses this value to move its cursor; the retry call in Process
            // ignores it.
            return allEndTime;
        }

        /// <summary>
        /// Process RecordingHeader
        /// </summary>
        /// <param name="recordingHeader"></param>
        public virtual bool ProcessRecordingHeader(RecordingHeader recordingHeader)
        {
            if (recordingHeader == null)
                throw new ArgumentNullException("recordingHeader");
            
            // Match Phone, return if not exist
            PELDEBEX.ServerCluster.Phone.Phone phone = phoneDao.Get(recordingHeader.StartTime, recordingHeader.EndTime, recordingHeader.Recorder, recordingHeader.Recordee);
            if (phone == null)
                return false;
            else if (phone.RecordingBinaryFileId != Guid.Empty) // Not update if already saved
                return true;

            //Get file save to Depot
            string recordingFileName = pbxService.LoadRecordingFile(recordingHeader);
            // The PBX service returns a file name, the binary file service stores that file, and
            // the returned id links it to the Phone.
            Guid recordingFileId = binaryFileService.DepotFile(BinaryFileUploadType.AVRecording, recordingFileName);
            
            phone.RecordingBinaryFileId = recordingFileId;
            phone.HasRecording = true;
            phoneDao.Update(phone);

            //Send message
            IList<ItemNew> itemNewSet = itemNewDao.LoadAll(ItemType.Phone, phone.Id);
            foreach (ItemNew item in itemNewSet)
                messageService.SendMessage(item, phone);

            return true;
        }

        /// <summary>
        /// Process VoicemailHeaders continually until we've processed all
        /// </summary>
        /// <param name="startTime"></param>
        public virtual void ProcessVoicemailHeaders(DateTime startTime)
        {
            int pg = 1;
            while (true)
            {
                ListResponse<VoicemailHeader> listResponse = pbxService.LoadAllVoicemailHeaders(startTime, pg);
                // MinValue comes back when no voicemail on the page qualifies, which keeps the
                // cursor and moves to the next page.
                DateTime maxEndTime = ProcessVoicemailHeaders(listResponse.Data);

                if (maxEndTime > startTime)
                {
                    startTime = maxEndTime;
                    phoneCaptureConfigurationDao.UpdateVoicemailSyncTime(startTime);
                    pg = 1;
                }
                else
                {
                    pg++;
                }

                // Same stop test as in ProcessPhoneHeaders, using the voicemail page size.
                if ((pg - 2) * Constants.VoicemailHeaderPageSize + listResponse.Data.Count >= listResponse.Total)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Process VoicemailHeaders
        /// </summary>
        /// <param name="voicemailHeaders"></param>
        public DateTime ProcessVoicemailHeaders(ICollection<VoicemailHeader> voicemailHeaders)
        {
            //Filter processed 
            IDictionary<string, string> phoneVoicemailCaptures = phoneVoicemailCaptureDao.LoadAll().ToDictionary(p => p.PhoneVoicemailId, p => p.PhoneVoicemailId);
            IList<VoicemailHeader> failedList = new List<VoicemailHeader>();
            IList<VoicemailHeader> unprocessedList = new List<VoicemailHeader>();
            
            var allEndTime = DateTime.MinValue;
            var maxEndTime = DateTime.UtcNow;

            foreach (VoicemailHeader voicemailHeader in voicemailHeaders)
            {
                //If processed, remove from db
                if (phoneVoicemailCaptures.ContainsKey(voicemailHeader.Id))
                {
                    // A header captured in an earlier run may still sit in the unprocessed store;
                    // it is removed from there and nothing else is done.
                    headerDao.RemoveUnprocessedVoicemailHeader(voicemailHeader);
                    continue;
                }
                else 
                {
                    try
                    {
                        //--- Process VoicemailHeader ---
                        transactionTemplate.Execute(delegate
                        {
                            // False means no matching Phone exists yet, so the header is parked as
                            // unprocessed; the capture save and the store removal roll back with
                            // the Phone update.
                            bool processed = ProcessVoicemailHeader(voicemailHeader);
                            if (processed)
                            {
                                //Save PhoneVoicemailCapture
                                PhoneVoicemailCapture captureRecord = new PhoneVoicemailCapture();
                                captureRecord.PhoneVoicemailId = voicemailHeader.Id;
                                phoneVoicemailCaptureDao.Save(captureRecord);

                                //Remove from unprocessed list
                                headerDao.RemoveUnprocessedVoicemailHeader(voicemailHeader);
                            }
                            else                            
                                unprocessedList.Add(voicemailHeader);                            
                            
                            return null;
                        });
                    }
                    catch (Exception ex)
                    {
                        log.Error(string.Format("Failed to Process VoicemailHeader={0}", voicemailHeader.Id), ex);
                        failedList.Add(voicemailHeader);
                    }

                    //-- Find DateTime to sync later
                    if (allEndTime < voicemailHeader.EndTime && voicemailHeader.EndTime < maxEndTime)
                    {
                        allEndTime = voicemailHeader.EndTime;
                    }

                }
            }

            headerDao.AddUnprocessedList(unprocessedList);
            headerDao.AddFailedList(failedList);

            return allEndTime;
        }

        /// <summary>
        /// Process VoicemailHeader
        /// </summary>
        /// <param name="voicemailHeader"></param>
        public virtual bool ProcessVoicemailHeader(VoicemailHeader voicemailHeader)
        {
            if (voicemailHeader == null)
                throw new ArgumentNullException("voicemailHeader");

            //Match Phone
            PELDEBEX.ServerCluster.Phone.Phone phone = phoneDao.Get(voicemailHeader.StartTime, voicemailHeader.EndTime, voicemailHeader.Caller.Number, voicemailHeader.Mailbox);
            if (phone == null)
                return false;
            else if (phone.VoicemailBinaryFileId != Guid.Empty) // Not update if already saved
                return true;

            //Get file save to Depot
            string voicemailFileName = pbxService.LoadVoicemailFile(voicemailHeader);
            
            // The voicemail file is stored under the same upload type as recordings, and its id is
            // linked to the Phone.
            Guid voicemailFileId = binaryFileService.DepotFile(BinaryFileUploadType.AVRecording, voicemailFileName);
            
            phone.VoicemailBinaryFileId = voicemailFileId;
            phone.HasVoicemail = true;
            phoneDao.Update(phone);

            //Send message
            IList<ItemNew> itemNewSet = itemNewDao.LoadAll(ItemType.Phone, phone.Id);
            // Every user who already has an item for this Phone is messaged again, so they learn
            // of the new voicemail.
            foreach (ItemNew item in itemNewSet)
                messageService.SendMessage(item, phone);

            return true;
        }
    }
}
