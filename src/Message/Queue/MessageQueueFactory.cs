using System.Messaging;
using PELDEBEX.ServerCluster.Event;

namespace PELDEBEX.ServerCluster.Message.Queue
{
    /// <summary>
    /// Implementation of <see cref="IMessageQueueFactory"/>.
    /// </summary>
    public class MessageQueueFactory : IMessageQueueFactory
    {
        public MessageQueue Get(string path)
        {
            return new MessageQueue(path);
        }

        /// <summary>
        /// A formatter that reads and writes <see cref="MessageEventArgs"/> as XML.
        /// </summary>
        public IMessageFormatter CreateXmlMessageFormatter()
        {
            return new XmlMessageFormatter(new[] { typeof(MessageEventArgs) });
        }
    }
}
