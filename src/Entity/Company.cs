using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Entity
{
    /// <summary>
    /// A company card.
    /// </summary>
    public class Company : EntityBase
    {
    }
}
