/*
 * Reads and writes one object of type T as a whole XML file at a fixed path, through the
 * Serializer helper. DeserializeItem returns null when the file is missing or anything fails while
 * reading. SerializeItem creates the parent folder first and returns whether serialization
 * succeeded. The optional constructor flag is only passed on to Serializer.DeserializeXml.
 */
using Tallenex.CommonInterfaces.SerializationClasses;
using Tallenex.CommonInterfaces.XMLClasses.Interfaces;
using System.IO;
using System.Xml.Serialization;
using Tallenex.CommonInterfaces.Utils;

namespace Tallenex.CommonInterfaces.XMLClasses.Implemantations
{
    public class XmlFullReader<T> : IXmlReader<T>
       where T : class
    {
        private bool _checkForCanDeserialize;

        public string XmlFilePath
        {
            get;
            private set;
        }

        public XmlFullReader(string repositoryPath)
        {
            this.XmlFilePath = repositoryPath;
        }

        public XmlFullReader(string repositoryPath, bool checkForCanDeserialize) : this(repositoryPath)
        {
            this._checkForCanDeserialize = checkForCanDeserialize;
        }

        public virtual T DeserializeItem()
        {
            T item = default(T);
            try
            {
                if (InputOutputUtilities.FileExists(XmlFilePath))
                {
                    item = Serializer.DeserializeXml(typeof(T), XmlFilePath, this._checkForCanDeserialize) as T;
                }
            }
            catch
            {
            }
            return item;
        }

        public bool SerializeItem(T item)
        {
            // Folder creation runs outside the try, so an error there propagates instead of
            // returning false.
            this.CreateDirectoryIfNotExist(this.XmlFilePath);
            try
            {
                Serializer.SerializeXml(item, this.XmlFilePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void CreateDirectoryIfNotExist(string fullPath)
        {
            string directoryName = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
        }
    }
}
