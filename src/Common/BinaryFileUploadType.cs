namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// What a binary file was uploaded as.
    /// </summary>
    public enum BinaryFileUploadType
    {
        AVRecording
    }
}
