using System.Messaging;

namespace PELDEBEX.ServerCluster.Message.Queue
{
    /// <summary>
    /// Makes message queues and their formatter.
    /// </summary>
    public interface IMessageQueueFactory
    {
        MessageQueue Get(string path);

        IMessageFormatter CreateXmlMessageFormatter();
    }
}
