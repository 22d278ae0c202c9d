using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDEBEX.ServerCluster.EntityObject
{
    /// <summary>
    /// Generic data access for one entity class.
    /// </summary>
    public interface IEntityObjectDao<T> where T : class
    {
        T Get(Guid id);

        T Save(T entity);

        void Update(T entity);

        IList<T> LoadAll();

        IQueryable<T> GetQuery();
    }
}
