-- The tables of the AudioVisual service: one a mapped class, named after it, a column a property.
CREATE TABLE IF NOT EXISTS BinaryFile (Id uuid PRIMARY KEY, ObjectPath text, ConversionFlag integer, Type integer, Size bigint, DepotId uuid);
CREATE TABLE IF NOT EXISTS ItemNew (Id uuid PRIMARY KEY, UserId uuid, ItemType integer, ItemId uuid, Direction integer, HasRelations boolean, IsRead boolean);
CREATE TABLE IF NOT EXISTS ItemRelation (Id uuid PRIMARY KEY, EntityType integer, EntityId uuid, ItemType integer, ItemId uuid, Direction integer);
CREATE TABLE IF NOT EXISTS PropertyRelation (Id uuid PRIMARY KEY, PropertyId uuid, EntityType integer, EntityId uuid);
CREATE TABLE IF NOT EXISTS EntityRelation (Id uuid PRIMARY KEY);
CREATE TABLE IF NOT EXISTS Contact (Id uuid PRIMARY KEY, EntityType integer, Name text, OwnerId uuid);
CREATE TABLE IF NOT EXISTS Company (Id uuid PRIMARY KEY, EntityType integer, Name text, OwnerId uuid);
CREATE TABLE IF NOT EXISTS SharedEntity (Id uuid PRIMARY KEY, EntityId uuid, UserId uuid);
CREATE TABLE IF NOT EXISTS PhoneNumber (Id uuid PRIMARY KEY, CountryCode text, AreaCode text, LocalNumber text, Extension text);
CREATE TABLE IF NOT EXISTS UserExtension (Id uuid PRIMARY KEY, UserId uuid, Extension text, IsRemoved boolean);
CREATE TABLE IF NOT EXISTS PhoneCapture (Id uuid PRIMARY KEY, PhoneId text);
CREATE TABLE IF NOT EXISTS PhoneRecordingCapture (Id uuid PRIMARY KEY, PhoneRecordingId text);
CREATE TABLE IF NOT EXISTS PhoneVoicemailCapture (Id uuid PRIMARY KEY, PhoneVoicemailId text);
CREATE TABLE IF NOT EXISTS PhoneCaptureConfiguration (Id uuid PRIMARY KEY, PhoneLastSyncTime timestamp, RecordingLastSynctTime timestamp, VoicemailLastSyncTime timestamp);
CREATE TABLE IF NOT EXISTS Phone (Id uuid PRIMARY KEY, OwnerId uuid, StartTime timestamp, EndTime timestamp, Duration integer,
    SourceNumber text, CallerName text, CallerNumber text, DestinationNumber text, CalleeNumber text, CalleeName text,
    Status integer, HasRecording boolean, RecordingBinaryFileId uuid, HasVoicemail boolean, VoicemailBinaryFileId uuid);

-- The single configuration row (Id is GuidProxy.GetGuid(1)); the first sync asks the PBX for everything.
INSERT INTO PhoneCaptureConfiguration (Id, PhoneLastSyncTime, RecordingLastSynctTime, VoicemailLastSyncTime)
VALUES ('00000001-0000-0000-0000-000000000000', '0001-01-01', '0001-01-01', '0001-01-01')
ON CONFLICT (Id) DO NOTHING;
