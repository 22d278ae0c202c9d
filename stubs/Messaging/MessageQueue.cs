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
        public MessageQueue(string path)
        {
            Path = path;
            DefaultPropertiesToSend = new DefaultPropertiesToSend();
        }

        public string Path { get; private set; }

        public IMessageFormatter Formatter { get; set; }

        public DefaultPropertiesToSend DefaultPropertiesToSend { get; private set; }

        /// <summary>
        /// The folder of a path such as ".\private$\Name" is "Name".
        /// </summary>
        public string Folder
        {
            get { return System.IO.Path.Combine(Environment.CurrentDirectory, Path.Substring(Path.LastIndexOf('\\') + 1)); }
        }

        public void Send(object body, string label)
        {
            Directory.CreateDirectory(Folder);
            var file = System.IO.Path.Combine(Folder, string.Format("{0:D19}-{1}.xml", DateTime.UtcNow.Ticks, Guid.NewGuid()));
            using (var stream = new FileStream(file, FileMode.CreateNew))
            {
                var labelLine = Encoding.UTF8.GetBytes(label + Environment.NewLine);
                stream.Write(labelLine, 0, labelLine.Length);
                Formatter.Write(stream, body);
            }
        }
    }
}
