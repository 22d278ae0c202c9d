using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace PELDEBEX.ServerCluster.EntityObject
{
    /// <summary>
    /// Implementation of <see cref="IEntityObjectDao{T}"/> over NHibernate, on the session bound
    /// to the current thread. Outside a transaction a write is flushed at once.
    /// </summary>
    public class EntityObjectDao<T> : IEntityObjectDao<T> where T : class
    {
        protected ISession Session
        {
            get { return SessionFactoryProvider.CurrentSession; }
        }

        public T Get(Guid id)
        {
            return Session.Get<T>(id);
        }

        /// <summary>
        /// Inserts a new entity, or updates one that has an Id already.
        /// </summary>
        public T Save(T entity)
        {
            Session.SaveOrUpdate(entity);
            FlushOutsideTransaction();
            return entity;
        }

        public void Update(T entity)
        {
            Session.Update(entity);
            FlushOutsideTransaction();
        }

        public IList<T> LoadAll()
        {
            return Session.QueryOver<T>().List();
        }

        public IQueryable<T> GetQuery()
        {
            return Session.Query<T>();
        }

        private void FlushOutsideTransaction()
        {
            var transaction = Session.GetCurrentTransaction();
            if (transaction == null || !transaction.IsActive) Session.Flush();
        }
    }
}
