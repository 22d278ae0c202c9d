// Stand-in for System.Messaging (MSMQ is a Windows service; Mono's System.Messaging is not whole).
using System.IO;

namespace System.Messaging
{
    /// <summary>
    /// Writes a message body to a stream.
    /// </summary>
    public interface IMessageFormatter
    {
        void Write(Stream stream, object body);
    }
}
