using System;
using System.Linq;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Impl
{
    /// <summary>
    /// Implementation of the <see cref="IPhoneDao"/> interface using an object relational mapping
    /// </summary>
    public class PhoneDao : EntityObjectDao<Phone.Phone>, IPhoneDao
    {
        /// <summary>
        /// Whether a call with this start, duration, source and destination is stored.
        /// </summary>
        public bool Exists(DateTime startTime, int duration, string source, string destination)
        {
            return GetQuery().Any(p => p.StartTime == startTime && p.Duration == duration
                && p.SourceNumber == source && p.DestinationNumber == destination);
        }

        /// <summary>
        /// The first call whose span holds [startTime, endTime] between the two numbers, in either
        /// direction, or null.
        /// </summary>
        public Phone.Phone Get(DateTime startTime, DateTime endTime, string number, string otherNumber)
        {
            return GetQuery()
                .Where(p => p.StartTime <= startTime && p.EndTime >= endTime
                    && ((p.SourceNumber == number && p.DestinationNumber == otherNumber)
                        || (p.SourceNumber == otherNumber && p.DestinationNumber == number)))
                .OrderBy(p => p.StartTime)
                .FirstOrDefault();
        }
    }
}
