using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Implementation of <see cref="IDateTime"/> over the system clock.
    /// </summary>
    public class DateTimeProxy : IDateTime
    {
        public DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
