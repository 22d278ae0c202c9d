/*
 * Record of one file kept in the depot, read and saved through IBinaryFileDao.
 */
using System;

namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// A file stored in the depot.
    /// </summary>
    public class BinaryFile
    {
        public Guid Id { get; set; }

        public string ObjectPath { get; set; }

        public ConversionFlag ConversionFlag { get; set; }

        public BinaryFileUploadType Type { get; set; }

        public long Size { get; set; }

        /// <summary>
        /// Can be compared with FileDepotManager.GetActiveDepotId, which parses the ActiveDepotId
        /// app setting.
        /// </summary>
        public Guid DepotId { get; set; }
    }
}
