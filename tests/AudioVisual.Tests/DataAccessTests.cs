using System;
using System.Data;
using System.Linq;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.AudioVisual.Impl;
using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.Property;
using Spring.Data.NHibernate;
using Spring.Transaction.Support;
using Xunit;

namespace AudioVisual.Tests
{
    public class DataAccessTests : DatabaseTest
    {
        private static readonly DateTime Nine = new DateTime(2024, 3, 5, 9, 0, 0);

        [Fact]
        public void Dao_SavesGetsUpdatesAndLoadsAll()
        {
            var dao = new PhoneNumberDao();
            // Save returns the saved number, whose Id is used to read it back.
            var number = dao.Save(new PhoneNumber("1", "415", "5551234", null));
            dao.Save(new PhoneNumber(null, null, "102", null));
            CloseSession();

            var loaded = dao.Get(number.Id);
            Assert.Equal("5551234", loaded.LocalNumber);
            loaded.Extension = "12";
            dao.Update(loaded);
            CloseSession();

            Assert.Equal("12", dao.Get(number.Id).Extension);
            Assert.Equal(2, dao.LoadAll().Count);
            // Get with an unknown id gives null rather than throwing.
            Assert.Null(dao.Get(Guid.NewGuid()));
        }

        [Fact]
        public void TransactionTemplate_RollsBackWhatWasSavedBeforeAThrow()
        {
            var dao = new PhoneDao();
            var template = new TransactionTemplate(new HibernateTransactionManager(SessionFactoryProvider.SessionFactory))
            {
                TransactionIsolationLevel = IsolationLevel.RepeatableRead
            };

            // The save runs inside a transaction that then throws. The template rolls it back and
            // rethrows that same exception, which Assert.Throws expects.
            Assert.Throws<InvalidOperationException>(() => template.Execute(delegate
            {
                dao.Save(new PELDEBEX.ServerCluster.Phone.Phone { StartTime = Nine, SourceNumber = "101" });
                throw new InvalidOperationException();
            }));
            // Because the rollback unbound the old session, this transaction binds a fresh one and
            // commits.
            template.Execute(delegate { return dao.Save(new PELDEBEX.ServerCluster.Phone.Phone { StartTime = Nine, SourceNumber = "102" }); });
            CloseSession();

            // Only the committed call, source 102, remains.
            Assert.Equal(new[] { "102" }, dao.LoadAll().Select(p => p.SourceNumber));
        }

        [Fact]
        public void LoadAllExtensions_LeavesRemovedOutAndGroupsUsersByExtension()
        {
            Guid alice = Guid.NewGuid(), bob = Guid.NewGuid(), carol = Guid.NewGuid();
            var dao = new UserExtensionDao();
            // Two users share extension 101, and the third user's 102 row is marked removed.
            dao.Save(new UserExtension { UserId = alice, Extension = "101" });
            dao.Save(new UserExtension { UserId = bob, Extension = "101" });
            dao.Save(new UserExtension { UserId = carol, Extension = "102", IsRemoved = true });

            var extensions = dao.LoadAllExtensions();

            Assert.Equal(new[] { alice, bob }.OrderBy(g => g), extensions["101"].OrderBy(g => g));
            // A removed extension still appears as a key but with no users, so indexing it does
            // not throw.
            Assert.Empty(extensions["102"]);
        }

        [Fact]
        public void UpdateRecordingSyncTime_ChangesOnlyThatTime()
        {
            var dao = new PhoneCaptureConfigurationDao(new GuidProxy());

            // Only the recording time is set, so the other two times keep DateTime.MinValue.
            dao.UpdateRecordingSyncTime(Nine);
            CloseSession();

            var configuration = dao.Load();
            Assert.Equal(Nine, configuration.RecordingLastSynctTime);
            Assert.Equal(DateTime.MinValue, configuration.PhoneLastSyncTime);
            Assert.Equal(DateTime.MinValue, configuration.VoicemailLastSyncTime);
        }

        [Fact]
        public void PhoneDao_FindsACallInEitherDirectionWithinItsSpan()
        {
            var dao = new PhoneDao();
            dao.Save(new PELDEBEX.ServerCluster.Phone.Phone { StartTime = Nine, EndTime = Nine.AddMinutes(5), Duration = 300, SourceNumber = "101", DestinationNumber = "4155551234" });

            // Get matches a stored call whose span contains the asked span: 10 s to 4 min lies
            // inside 0 to 5 min.
            Assert.NotNull(dao.Get(Nine.AddSeconds(10), Nine.AddMinutes(4), "101", "4155551234"));
            // Get also matches with source and destination swapped, and with bounds equal to the
            // stored ones.
            Assert.NotNull(dao.Get(Nine, Nine.AddMinutes(5), "4155551234", "101"));
            // An end at 6 min lies past the stored end at 5 min, so nothing matches.
            Assert.Null(dao.Get(Nine.AddSeconds(10), Nine.AddMinutes(6), "101", "4155551234"));
            Assert.Null(dao.Get(Nine.AddSeconds(10), Nine.AddMinutes(4), "101", "102"));
            // Exists, unlike Get, needs the stored direction: the swapped numbers give false.
            Assert.True(dao.Exists(Nine, 300, "101", "4155551234"));
            Assert.False(dao.Exists(Nine, 300, "4155551234", "101"));
        }
    }
}
