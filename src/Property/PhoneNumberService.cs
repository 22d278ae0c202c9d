using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Property
{
    /// <summary>
    /// Finds the contacts and companies that a phone number belongs to, and their names.
    /// </summary>
    public class PhoneNumberService : IPhoneNumberService
    {
        #region fields

        private readonly IPhoneNumberDao phoneNumberDao;
        private readonly IPropertyRelationDao propertyRelationDao;
        private readonly IContactDao contactDao;
        private readonly ICompanyDao companyDao;
        private readonly ISharedEntityDao sharedEntityDao;

        #endregion fields

        #region constructors

        public PhoneNumberService(IPhoneNumberDao phoneNumberDao, IPropertyRelationDao propertyRelationDao,
                                  IContactDao contactDao, ICompanyDao companyDao, ISharedEntityDao sharedEntityDao)
        {
            this.phoneNumberDao = phoneNumberDao;
            this.propertyRelationDao = propertyRelationDao;
            this.contactDao = contactDao;
            this.companyDao = companyDao;
            this.sharedEntityDao = sharedEntityDao;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// The contacts and companies related to a stored number equal to this one in all four
        /// parts, kept where the user owns them or they are shared with the user.
        /// </summary>
        public IList<EntityBase> FindEntities(Guid userId, PhoneNumber number)
        {
            var numberIds = phoneNumberDao.GetQuery().Where(n => n.LocalNumber == number.LocalNumber).ToList()
                .Where(n => n.CountryCode == number.CountryCode && n.AreaCode == number.AreaCode && n.Extension == number.Extension)
                .Select(n => n.Id).ToList();

            var entities = new List<EntityBase>();
            foreach (var relation in propertyRelationDao.GetQuery().Where(r => numberIds.Contains(r.PropertyId)).ToList())
            {
                var entity = relation.EntityType == EntityType.Company
                    ? (EntityBase)companyDao.Get(relation.EntityId)
                    : contactDao.Get(relation.EntityId);
                if (entity == null || entities.Any(e => e.Id == entity.Id)) continue;

                if (entity.OwnerId == userId || sharedEntityDao.GetQuery().Any(s => s.EntityId == entity.Id && s.UserId == userId))
                    entities.Add(entity);
            }
            return entities;
        }

        public string GetName(EntityBase entity)
        {
            return entity.Name;
        }

        /// <summary>
        /// The name of the contact or company with this id, or null; a user is named by the
        /// contact card that has the user's id.
        /// </summary>
        public string GetName(Guid id)
        {
            var entity = (EntityBase)contactDao.Get(id) ?? companyDao.Get(id);
            return entity == null ? null : entity.Name;
        }

        #endregion methods
    }
}
