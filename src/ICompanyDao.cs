using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Data access for Company.
    /// </summary>
    public interface ICompanyDao : IEntityObjectDao<Company>
    {
    }
}
