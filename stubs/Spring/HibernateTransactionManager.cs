// Stand-in for Spring.NET's NHibernate transaction manager (Spring.NET is not served here).
using System.Data;
using NHibernate;
using NHibernate.Context;
using Spring.Transaction;

namespace Spring.Data.NHibernate
{
    /// <summary>
    /// Runs the transaction on the session bound to the current thread, binding one first when
    /// there is none. After a rollback that session is closed, so the next use opens a fresh one.
    /// </summary>
    public class HibernateTransactionManager : IPlatformTransactionManager
    {
        private readonly ISessionFactory sessionFactory;

        public HibernateTransactionManager(ISessionFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
        }

        private ISession Session
        {
            get
            {
                if (!CurrentSessionContext.HasBind(sessionFactory))
                    CurrentSessionContext.Bind(sessionFactory.OpenSession());
                return sessionFactory.GetCurrentSession();
            }
        }

        public void Begin(IsolationLevel isolationLevel)
        {
            Session.BeginTransaction(isolationLevel);
        }

        public void Commit()
        {
            Session.GetCurrentTransaction().Commit();
        }

        public void Rollback()
        {
            Session.GetCurrentTransaction().Rollback();
            CurrentSessionContext.Unbind(sessionFactory).Dispose();
        }
    }
}
