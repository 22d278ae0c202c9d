/*
 * Data access for Company entities; all behaviour comes from the generic EntityObjectDao.
 */
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class CompanyDao : EntityObjectDao<Company>, ICompanyDao
    {
    }
}
