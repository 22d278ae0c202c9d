/*
 * Moves a local file into the active binary depot under a folder built from its upload type and
 * the UTC date, giving it a fresh GUID name, then saves a BinaryFile record and returns that
 * record's id. The depot path and id come from IBinaryDepotService, and the clock and GUID sources
 * are injected, so folders and names follow whatever those return.
 */
using System;
using System.Globalization;
using System.IO;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Service for uploading binary files to the depot
    /// </summary>
    public class BinaryFileService : IBinaryFileService
    {
        private readonly IBinaryDepotService _binaryDepotService;
        private readonly IBinaryFileDao _binaryFileDao;
        private readonly IDateTime _dateTime;
        private readonly IGuid _guid;

        /// <summary>
        /// Constructure
        /// </summary>
        public BinaryFileService(IBinaryDepotService binaryDepotService, 
            IBinaryFileDao binaryFileDao, 
            IDateTime dateTime,
            IGuid guid)
        {
            _binaryDepotService = binaryDepotService;
            _binaryFileDao = binaryFileDao;
            _dateTime = dateTime;
            _guid = guid;
        }

        public Guid DepotFile(BinaryFileUploadType type, string path)
        {
            // The size is read before the move, while the file still exists at its source path.
            var fileInfo = new FileInfo(path); 
            var fileSize = fileInfo.Length;
            var depotPath = _binaryDepotService.GetDepotPath();
            // The active depot id is read together with the depot path, so the record names the
            // depot that the file is moved into.
            var depotId = _binaryDepotService.GetActiveDepotId();
            var now = _dateTime.UtcNow;
            var extension = System.IO.Path.GetExtension(path);

            // The folder parts use invariant culture with no zero padding, so month 3 and day 7
            // give ServerCluster/<type>/<year>/3/7/<new guid><original extension>. Only this
            // relative path goes into the record.
            var relativePath = System.IO.Path.Combine("ServerCluster", type.ToString(), now.Year.ToString(CultureInfo.InvariantCulture), now.Month.ToString(CultureInfo.InvariantCulture),
                now.Day.ToString(CultureInfo.InvariantCulture), string.Format("{0}{1}", _guid.NewGuid(), extension)); 
            var fullPath = System.IO.Path.Combine(depotPath, relativePath);
            var directoryPath = System.IO.Path.GetDirectoryName(fullPath);
            
            // The dated directory has to exist before File.Move, which does not create missing
            // folders.
            Disk.SafeCreateDirectory(directoryPath);

            File.Move(path, fullPath);

            var binaryFile = new Common.BinaryFile
            {
                ObjectPath = relativePath,
                ConversionFlag = ConversionFlag.Unspecified,
                Type = type,
                Size = fileSize,
                DepotId = depotId
            };
            
            // The record is saved only after the move succeeds, so if Save fails, the file stays
            // in the depot without a record.
            _binaryFileDao.Save(binaryFile);

            return binaryFile.Id;
        }
    }
}
