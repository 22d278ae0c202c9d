/*
 * Tests PhoneNumberService against the database reset by DatabaseTest, linking contacts and
 * companies to phone numbers through PropertyRelation rows. FindEntities for a user is expected to
 * return entities that user owns or that are shared with them through a SharedEntity row, and only
 * where both the area code and the local number match.
 */
using System;
using System.Linq;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Property;
using Xunit;

namespace AudioVisual.Tests
{
    public class PhoneNumberServiceTests : DatabaseTest
    {
        private readonly Guid alice = Guid.NewGuid(), bob = Guid.NewGuid();
        private readonly PhoneNumberService service = new PhoneNumberService(new PhoneNumberDao(), new PropertyRelationDao(),
                                                                             new ContactDao(), new CompanyDao(), new SharedEntityDao());

        /// <summary>
        /// Saves a new phone number and a PropertyRelation tying it to the entity by type and id,
        /// then returns the same entity so the save can be written inline.
        /// </summary>
        private T Related<T>(T entity, string localNumber, string areaCode) where T : EntityBase
        {
            var number = new PhoneNumberDao().Save(new PhoneNumber(null, areaCode, localNumber, null));
            new PropertyRelationDao().Save(new PropertyRelation { PropertyId = number.Id, EntityType = entity.EntityType, EntityId = entity.Id });
            return entity;
        }

        [Fact]
        public void FindEntities_KeepsOwnedAndSharedEntitiesWithTheWholeNumber()
        {
            var own = Related(new ContactDao().Save(new Contact { Name = "Dana", OwnerId = alice, EntityType = EntityType.Contact }), "5551234", "415");
            var shared = Related(new CompanyDao().Save(new Company { Name = "Acme", OwnerId = bob, EntityType = EntityType.Company }), "5551234", "415");
            new SharedEntityDao().Save(new SharedEntity { EntityId = shared.Id, UserId = alice });
            // Two contacts that must be left out: one with the same number owned by the other user
            // and not shared, and one the user owns but with area code 212.
            Related(new ContactDao().Save(new Contact { Name = "Bob's", OwnerId = bob, EntityType = EntityType.Contact }), "5551234", "415");
            Related(new ContactDao().Save(new Contact { Name = "Other area", OwnerId = alice, EntityType = EntityType.Contact }), "5551234", "212");

            var entities = service.FindEntities(alice, new PhoneNumber(null, "415", "5551234", null));

            Assert.Equal(new[] { "Acme", "Dana" }, entities.Select(e => service.GetName(e)).OrderBy(n => n));
        }

        [Fact]
        public void GetName_OfAnId_NamesTheContactOrCompany_OrNull()
        {
            var contact = new ContactDao().Save(new Contact { Name = "Alice Chen" });
            var company = new CompanyDao().Save(new Company { Name = "Acme" });

            Assert.Equal("Alice Chen", service.GetName(contact.Id));
            Assert.Equal("Acme", service.GetName(company.Id));
            // An id that belongs to no saved contact or company gives null.
            Assert.Null(service.GetName(Guid.NewGuid()));
        }
    }
}
