namespace PELDEBEX.ServerCluster.Common
{
    /// <summary>
    /// The conversion state of a binary file.
    /// </summary>
    public enum ConversionFlag
    {
        Unspecified
    }
}
