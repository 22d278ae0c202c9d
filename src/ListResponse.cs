using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// One page of a list, with the count of all rows that the list holds.
    /// </summary>
    public class ListResponse<T>
    {
        public ListResponse(IList<T> data, int total)
        {
            Data = data;
            Total = total;
        }

        public IList<T> Data { get; private set; }

        public int Total { get; private set; }
    }
}
