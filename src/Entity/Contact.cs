using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Entity
{
    /// <summary>
    /// A contact card.
    /// </summary>
    public class Contact : EntityBase
    {
    }
}
