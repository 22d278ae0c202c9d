using System;
using System.IO;
using NHibernate.Context;
using PELDEBEX.ServerCluster.EntityObject;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AudioVisual.Tests
{
    /// <summary>
    /// Starts each test on empty tables (schema.sql applied again), a fresh session, and no
    /// header, depot or queue folders under the current directory; leaves the tables empty too.
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        protected DatabaseTest()
        {
            Reset();
        }

        private static void Reset()
        {
            CloseSession();
            Execute("TRUNCATE BinaryFile, ItemNew, ItemRelation, PropertyRelation, EntityRelation, Contact, Company, " +
                    "SharedEntity, PhoneNumber, UserExtension, PhoneCapture, PhoneRecordingCapture, " +
                    "PhoneVoicemailCapture, PhoneCaptureConfiguration, Phone;\n" +
                    File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            foreach (var folder in new[] { "AudioVisual", "Depot", "ServerCluster.AudioVisual" })
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Runs SQL text, such as a file of statements, on the thread's session.
        /// </summary>
        protected static void Execute(string sql)
        {
            using (var command = SessionFactoryProvider.CurrentSession.Connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Drops the thread's session, so what follows reads the database and not its cache.
        /// </summary>
        protected static void CloseSession()
        {
            CurrentSessionContext.Unbind(SessionFactoryProvider.SessionFactory)?.Dispose();
        }

        public virtual void Dispose()
        {
            Reset();
            CloseSession();
        }
    }
}
