namespace PELDEBEX.ServerCluster.Event
{
    /// <summary>
    /// What a message tells of.
    /// </summary>
    public enum MessageType
    {
        PhoneAdd,
        RecordingAdd
    }
}
