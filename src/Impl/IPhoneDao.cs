/*
 * Call lookups: Exists matches start, duration and both numbers exactly, while Get finds the
 * earliest call spanning a time range between two numbers.
 */
using System;
using PELDEBEX.ServerCluster.EntityObject;

namespace PELDEBEX.ServerCluster.AudioVisual.Impl
{
    /// <summary>
    /// Data access for calls.
    /// </summary>
    public interface IPhoneDao : IEntityObjectDao<Phone.Phone>
    {
        bool Exists(DateTime startTime, int duration, string source, string destination);

        Phone.Phone Get(DateTime startTime, DateTime endTime, string number, string otherNumber);
    }
}
