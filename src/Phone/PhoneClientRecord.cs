using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Phone
{
    /// <summary>
    /// A call with the item that tells a user of it.
    /// </summary>
    public class PhoneClientRecord
    {
        public ItemNew ItemNew { get; set; }

        public Phone Phone { get; set; }
    }
}
