using System.IO;
using System.Xml.Serialization;

namespace TordeRel
{
    /// <summary>Objects to and from XML text, with XmlSerializer.</summary>
    public static class XmlFileReader
    {
        /// <summary>The object as an XML document, serialized as its runtime type.</summary>
        public static string SerializeObjectToXmlString(object value)
        {
            var serializer = new XmlSerializer(value.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>The T that an XML document written by SerializeObjectToXmlString describes.</summary>
        public static T DeserializeXmlStringStream<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
