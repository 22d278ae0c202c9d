using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Queues a message to a user about a new item.
    /// </summary>
    public interface IMessageService
    {
        void SendMessage(ItemNew itemNew, Phone.Phone phone);

        void SendMessage(ItemNew itemNew, Recording.Recording recording);
    }
}
