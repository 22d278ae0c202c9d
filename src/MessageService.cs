/*
 * Announces a newly added phone or recording item by sending a MessageEventArgs to a local private
 * message queue named by the DefaultMessageQueueName app setting. Both overloads take the same
 * steps: get the queue from the factory, set an XML formatter, mark messages recoverable, wrap the
 * item and entity in a client record, and address it to the item's user.
 */
using System.Configuration;

using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Event;
using PELDEBEX.ServerCluster.Message.Queue;
using PELDEBEX.ServerCluster.Phone;
using PELDEBEX.ServerCluster.Recording;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public class MessageService : IMessageService
    {
        #region fields

        private readonly IMessageQueueFactory messageQueueFactory;

        #endregion fields

        #region constructors
        public MessageService(IMessageQueueFactory messageQueueFactory)
        {
            this.messageQueueFactory = messageQueueFactory;
        }
        #endregion constructors

        #region methods

        public void SendMessage(ItemNew itemNew, Phone.Phone phone)
        {
            // The setting is read on every send, so a changed config value applies to the next
            // message.
            var queueName = $@".\private$\{ConfigurationManager.AppSettings["DefaultMessageQueueName"]}";

            var messageQueue = messageQueueFactory.Get(queueName);

            // The formatter and the Recoverable flag are set on the returned queue before each
            // send. Recoverable makes the queue persist the message to disk, so it survives a
            // restart of the queuing service.
            messageQueue.Formatter = messageQueueFactory.CreateXmlMessageFormatter();

            messageQueue.DefaultPropertiesToSend.Recoverable = true;

            var phoneClientRecord = new PhoneClientRecord { ItemNew = itemNew, Phone = phone };

            // ToUserIds holds only the owner of the new item, so the notification is addressed to
            // that single user.
            var messageEventArgs = new MessageEventArgs(MessageType.PhoneAdd, phoneClientRecord) { ToUserIds = new[] { itemNew.UserId } };

            messageQueue.Send(messageEventArgs, "PhoneAdded");
        }
        /// <summary>
        /// Same steps as the phone overload, with MessageType.RecordingAdd and a
        /// RecordingClientRecord as the payload.
        /// </summary>
        public void SendMessage(ItemNew itemNew, Recording.Recording recording)
        {
            var queueName = $@".\private$\{ConfigurationManager.AppSettings["DefaultMessageQueueName"]}";

            var messageQueue = messageQueueFactory.Get(queueName);

            messageQueue.Formatter = messageQueueFactory.CreateXmlMessageFormatter();

            messageQueue.DefaultPropertiesToSend.Recoverable = true;

            var recordingClientRecord = new RecordingClientRecord { ItemNew = itemNew, Recording = recording };

            var messageEventArgs = new MessageEventArgs(MessageType.RecordingAdd, recordingClientRecord) { ToUserIds = new[] { itemNew.UserId } };

            messageQueue.Send(messageEventArgs, "PhoneAdded");
        }
        #endregion methods
    }

    
}
