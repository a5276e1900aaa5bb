/*
 * Reads and replaces a single named element inside a larger XML file and leaves the rest of the
 * file as it is. DeserializeItem takes the inner XML of the first element with the given local
 * name and wraps it in a new root of that name with an XML declaration. It then deserializes that
 * text as T, so T's XML root name must match the element name. SerializeItem serializes the item
 * without a declaration or namespace attributes and moves the original file to a free temporary
 * name. It then streams the file back to the original path node by node, with the element replaced
 * by the new text, and deletes the temporary copy. If the rewrite fails, the original file is
 * moved back. The file must already exist, because otherwise the first move fails and false is
 * returned.
 */
using Tallenex.CommonInterfaces.SerializationClasses;
using Tallenex.CommonInterfaces.UI;
using Tallenex.CommonInterfaces.Utils;
using Tallenex.CommonInterfaces.XMLClasses.Interfaces;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Tallenex.CommonInterfaces.XMLClasses.Implemantations
{
    public class XmlPartialReader<T> : IXmlReader<T>
      where T : class
    {
        string _repositoryPath;
        string _elementName;

        public XmlPartialReader(string repositoryPath, string elementName)
        {
            _repositoryPath = repositoryPath;
            _elementName = elementName;
        }

        #region IXmlReader Interface members 

        /// <summary>
        /// A missing file or a read error gives null; the text that is read is deserialized outside
        /// the try.
        /// </summary>
        public T DeserializeItem()
        {
            var result = new StringBuilder();
            try
            {
                if (InputOutputUtilities.FileExists(this._repositoryPath))
                {
                    result = ReadXml(this._repositoryPath, this._elementName);
                }
                else return default(T);
            }
            catch (Exception)
            {
                return default(T);
            }

            return Deserialize(result?.ToString());
        }

        public bool SerializeItem(T item)
        {
            try
            {
                string tempFullPath = GetNonExistingFile(_repositoryPath);
                string serializedString = Serialize(item);

                // A null result from Serialize means serialization failed; the file is then left
                // untouched and the method returns false.
                if (!string.IsNullOrWhiteSpace(serializedString))
                {
                    // Moving the file first frees the original path, so TransformXml can write a
                    // new file there.
                    File.Move(_repositoryPath, tempFullPath);
                    try
                    {
                        TransformXml(tempFullPath, _repositoryPath, _elementName, serializedString);
                        File.Delete(tempFullPath);
                        return true;
                    }
                    catch
                    {
                        // On failure, the partial output is removed and the moved original is put
                        // back, so the file is restored, and false is returned.
                        if (File.Exists(_repositoryPath)) File.Delete(_repositoryPath);
                        File.Move(tempFullPath, _repositoryPath);
                        return false;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }

        }

        #endregion

        #region Private methods (IO)

        private string GetStarting()
        {
            return @"<?xml version=""1.0"" ?>";
        }

        private string GetStartingNode(string elementName)
        {
            return "<" + elementName + ">";
        }

        private string GetEndingNode(string elementName)
        {
            return "</" + elementName + ">";
        }

        #endregion

        /// <summary>
        /// If no element matches, the text ends after the opening tag and has no closing tag.
        /// </summary>
        public StringBuilder ReadXml(string fullPath, string elementName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetStarting());
            sb.Append(GetStartingNode(elementName));
            using (Stream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {

                    // Scans node by node to the first node in document order whose local name
                    // matches, which can be the root or any nested element.
                    while (reader.LocalName != _elementName && !reader.EOF)
                    {
                        reader.Read();
                    }

                    if (reader.LocalName == _elementName)
                    {
                        // ReadInnerXml returns only the children, so the matched element's own
                        // attributes are not carried over.
                        sb.Append(reader.ReadInnerXml());
                        sb.Append(GetEndingNode(_elementName));
                    }
                }
            }
            return sb;
        }

        public T Deserialize(string xmlText)
        {
            return Serializer.DeserializeXml(xmlText, typeof(T)) as T;
        }

        public string Serialize(T item)
        {
            StringBuilder sb = new StringBuilder();
            // The empty namespace mapping keeps out the xsi and xsd declarations the serializer
            // would otherwise add, and OmitXmlDeclaration lets the text be embedded in the middle
            // of a document.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, settings))
            {
                try
                {
                    serializer.Serialize(xmlWriter, item, ns);
                }
                catch
                {
                    // Null tells SerializeItem to leave the file untouched.
                    return null;
                }
            }
            return sb.ToString();
        }

        private void TransformXml(string from, string to, string elementNameToSwap, string swapValue)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // With Auto, the writer decides from the first node written whether it is writing a
            // document or a fragment.
            settings.ConformanceLevel = ConformanceLevel.Auto;

            using (Stream inputStream = new FileStream(from, FileMode.Open, FileAccess.Read))
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    using (Stream stream = File.Create(to))
                    {
                        using (XmlWriter writer = XmlWriter.Create(stream, settings))
                        {
                            while (reader.Read())
                            {
                                // Matches on the qualified name. ReadInnerXml moves the reader
                                // past the element's end tag, so the element is not copied. The
                                // serialized text, which carries its own root element, is written
                                // raw in its place, and WriteNode then copies the node that
                                // follows.
                                if (reader.Name == elementNameToSwap)
                                {
                                    reader.ReadInnerXml();
                                    writer.WriteRaw(swapValue);
                                }

                                WriteNode(reader, writer);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps appending ".xml": settings.xml becomes settings.xml.xml, or settings.xml.xml.xml
        /// if that is taken too.
        /// </summary>
        public string GetNonExistingFile(string fullPath)
        {
            StringBuilder builder = new StringBuilder(fullPath);
            while (File.Exists(builder.ToString()))
            {
                builder.Append(".xml");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Copies the reader's current node to the writer; node types not listed here, such as
        /// EndEntity, are not written.
        /// </summary>
        private static void WriteNode(XmlReader reader, XmlWriter writer)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);
                    // An empty element has no separate end node, so it is closed here.
                    if (reader.IsEmptyElement)
                        writer.WriteEndElement();
                    break;
                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);
                    break;
                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;
                case XmlNodeType.EntityReference:
                    writer.WriteEntityRef(reader.Name);
                    break;
                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;
                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;
                case XmlNodeType.Comment:
                    writer.WriteComment(reader.Value);
                    break;
                case XmlNodeType.EndElement:
                    // A full end tag is written, so an element that had an explicit end tag is not
                    // collapsed into the self-closing form.
                    writer.WriteFullEndElement();
                    break;
            }
        }

    }
}
