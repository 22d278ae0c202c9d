using System;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Raised when the PBX answers with an error text.
    /// </summary>
    public class PBXResponseException : Exception
    {
        public PBXResponseException(string message)
            : base(message)
        {
        }
    }
}
