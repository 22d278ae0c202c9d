namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// One chunk of a file: its bytes in base64 and their count.
    /// </summary>
    public class PBXData
    {
        public string Data { get; set; }

        public int DataSize { get; set; }
    }
}
