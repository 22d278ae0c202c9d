namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// The PBX's answer to a file read: an error text, or one chunk of the file.
    /// </summary>
    public class PBXDataResponse
    {
        public string Error { get; set; }

        public PBXData Data { get; set; }
    }
}
