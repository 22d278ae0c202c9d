using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// The PBX's answer to a list request: an error text, or one page of rows and the count of all.
    /// </summary>
    public class PBXResponse<T>
    {
        public string Error { get; set; }

        public int Total { get; set; }

        public IList<T> Data { get; set; }
    }
}
