/*
 * A plain holder for one call as the PBX lists it: the raw Source, Destination, Clid and
 * Disposition text, its start and end times and Duration, and beside them a typed Caller, a
 * PhoneStatus and an IsSkipped flag, none of them checked or derived here.
 */
using System;
using PELDEBEX.ServerCluster.Phone;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// A call record as the PBX lists it.
    /// </summary>
    public class PhoneHeader
    {
        public string UniqueId { get; set; }

        public string Source { get; set; }

        public string Destination { get; set; }

        public string Clid { get; set; }

        public string Disposition { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public int Duration { get; set; }

        public Caller Caller { get; set; }

        public PhoneStatus Status { get; set; }

        public bool IsSkipped { get; set; }
    }
}
