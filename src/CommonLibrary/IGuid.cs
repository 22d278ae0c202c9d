using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Makes Guids, so callers can be given fixed ones.
    /// </summary>
    public interface IGuid
    {
        Guid NewGuid();

        /// <summary>
        /// The fixed id numbered n.
        /// </summary>
        Guid GetGuid(int n);
    }
}
