using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Property
{
    /// <summary>
    /// Finds the contacts and companies behind a phone number.
    /// </summary>
    public interface IPhoneNumberService
    {
        IList<EntityBase> FindEntities(Guid userId, PhoneNumber number);

        string GetName(EntityBase entity);

        string GetName(Guid id);
    }
}
