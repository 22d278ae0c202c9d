// Stand-in for System.Messaging (MSMQ is a Windows service; Mono's System.Messaging is not whole).
using System.IO;
using System.Text;

namespace System.Messaging
{
    /// <summary>
    /// A queue kept as a folder named after the queue, under the current directory: Send writes
    /// one file a message, its label on the first line and the formatted body after it.
    /// </summary>
    public class MessageQueue
    {
        private readonly string path;

        public MessageQueue(string path)
        {
            this.path = path;
            DefaultPropertiesToSend = new DefaultPropertiesToSend();
        }

        public IMessageFormatter Formatter { get; set; }

        public DefaultPropertiesToSend DefaultPropertiesToSend { get; private set; }

        /// <summary>
        /// The folder of a path such as ".\private$\Name" is "Name".
        /// </summary>
        private string Folder
        {
            get { return Path.Combine(Environment.CurrentDirectory, path.Substring(path.LastIndexOf('\\') + 1)); }
        }

        public void Send(object body, string label)
        {
            Directory.CreateDirectory(Folder);
            var file = Path.Combine(Folder, string.Format("{0:D19}-{1}.xml", DateTime.UtcNow.Ticks, Guid.NewGuid()));
            using (var stream = new FileStream(file, FileMode.CreateNew))
            {
                var labelLine = Encoding.UTF8.GetBytes(label + Environment.NewLine);
                stream.Write(labelLine, 0, labelLine.Length);
                Formatter.Write(stream, body);
            }
        }
    }
}
