// Stand-in for System.Messaging (MSMQ is a Windows service; Mono's System.Messaging is not whole).
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace System.Messaging
{
    /// <summary>
    /// Writes a body of one of the target types as XML.
    /// </summary>
    public class XmlMessageFormatter : IMessageFormatter
    {
        private readonly Type[] targetTypes;

        public XmlMessageFormatter(Type[] targetTypes)
        {
            this.targetTypes = targetTypes;
        }

        public void Write(Stream stream, object body)
        {
            var type = targetTypes.FirstOrDefault(t => t.IsInstanceOfType(body));
            if (type == null)
                throw new InvalidOperationException("The body is of none of the formatter's target types.");
            new XmlSerializer(type).Serialize(stream, body);
        }
    }
}
