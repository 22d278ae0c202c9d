using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Tells the time, so callers can be given a fixed one.
    /// </summary>
    public interface IDateTime
    {
        DateTime UtcNow { get; }
    }
}
