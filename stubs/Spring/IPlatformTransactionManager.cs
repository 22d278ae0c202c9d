// Stand-in for Spring.NET's transaction manager interface (Spring.NET is not served here).
using System.Data;

namespace Spring.Transaction
{
    /// <summary>
    /// Begins, commits and rolls back the transaction of the current thread.
    /// </summary>
    public interface IPlatformTransactionManager
    {
        void Begin(IsolationLevel isolationLevel);

        void Commit();

        void Rollback();
    }
}
