using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Implementation of <see cref="IGuid"/> over <see cref="Guid"/>.
    /// </summary>
    public class GuidProxy : IGuid
    {
        public Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// GetGuid(1) is 00000001-0000-0000-0000-000000000000.
        /// </summary>
        public Guid GetGuid(int n)
        {
            return new Guid(n, 0, 0, new byte[8]);
        }
    }
}
