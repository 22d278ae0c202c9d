namespace PELDEBEX.ServerCluster.Phone
{
    /// <summary>
    /// How a call ended.
    /// </summary>
    public enum PhoneStatus
    {
        Unknown,
        Busy,
        NoAnswer,
        Failed,
        Answered
    }
}
