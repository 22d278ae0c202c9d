// Stand-in for Spring.NET's TransactionTemplate (Spring.NET is not served here).
using System;
using System.Data;

namespace Spring.Transaction.Support
{
    /// <summary>
    /// Runs a piece of work in one transaction: commits when it returns, rolls back and rethrows
    /// when it throws.
    /// </summary>
    public class TransactionTemplate
    {
        private readonly IPlatformTransactionManager transactionManager;

        public TransactionTemplate(IPlatformTransactionManager transactionManager)
        {
            this.transactionManager = transactionManager;
        }

        public IsolationLevel TransactionIsolationLevel { get; set; } = IsolationLevel.ReadCommitted;

        public object Execute(Func<object> callback)
        {
            transactionManager.Begin(TransactionIsolationLevel);
            object result;
            try
            {
                result = callback();
            }
            catch
            {
                transactionManager.Rollback();
                throw;
            }
            transactionManager.Commit();
            return result;
        }
    }
}
