using System;
using System.Xml.Serialization;
using PELDEBEX.ServerCluster.Phone;
using PELDEBEX.ServerCluster.Recording;

namespace PELDEBEX.ServerCluster.Event
{
    /// <summary>
    /// A message to users, carrying what it tells of.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PhoneClientRecord))]
    [XmlInclude(typeof(RecordingClientRecord))]
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs()
        {
        }

        public MessageEventArgs(MessageType messageType, object data)
        {
            MessageType = messageType;
            Data = data;
        }

        public MessageType MessageType { get; set; }

        public object Data { get; set; }

        /// <summary>
        /// The users the message is for.
        /// </summary>
        public Guid[] ToUserIds { get; set; }
    }
}
