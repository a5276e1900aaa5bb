using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Tallenex.CommonInterfaces.SerializationClasses
{
    /// <summary>
    /// Reads and writes objects as XML through XmlSerializer.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Reads the file as type. With checkCanDeserialize set, a document whose root does not fit
        /// the type gives null instead of being read.
        /// </summary>
        public static object DeserializeXml(Type type, string filePath, bool checkCanDeserialize)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                if (checkCanDeserialize && !serializer.CanDeserialize(reader))
                    return null;
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Reads the text as type; text that does not parse gives null.
        /// </summary>
        public static object DeserializeXml(string xmlText, Type type)
        {
            try
            {
                using (StringReader reader = new StringReader(xmlText))
                {
                    return new XmlSerializer(type).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public static void SerializeXml(object item, string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(item.GetType());
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                serializer.Serialize(writer, item);
            }
        }
    }
}
