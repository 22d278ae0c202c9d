using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Recording
{
    /// <summary>
    /// A recording with the item that tells a user of it.
    /// </summary>
    public class RecordingClientRecord
    {
        public ItemNew ItemNew { get; set; }

        public Recording Recording { get; set; }
    }
}
