// Stand-in for System.Messaging (MSMQ is a Windows service; Mono's System.Messaging is not whole).
namespace System.Messaging
{
    /// <summary>
    /// The properties that a queue gives each message it sends.
    /// </summary>
    public class DefaultPropertiesToSend
    {
        /// <summary>
        /// Messages are kept on disk here whatever this says.
        /// </summary>
        public bool Recoverable { get; set; }
    }
}
