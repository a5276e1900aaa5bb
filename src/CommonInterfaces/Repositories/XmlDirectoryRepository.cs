/*
 * Stores objects as one XML file per name inside a folder, building each path from the folder, the
 * name and FileExtension and giving it to a reader from the injected factory. Load can fall back
 * to an object from an optional default factory and writes that object to disk. GetAll goes
 * through SerializedTypeProvider over the same folder.
 */
using Tallenex.CommonInterfaces.Repositories.Interfaces;
using Tallenex.CommonInterfaces.XMLClasses.Interfaces;
using System.Collections.Generic;
using System.IO;

namespace Tallenex.CommonInterfaces.Repositories
{
    public class XmlDirectoryRepository<T> : IDirectoryRepository<T> 
    {
        private IFactory<IXmlReader<T>, string> _xmlReaderFactory;
        public string RepositoryFullPath { get ; set;}
        public string Save(string fileName, T configuration)
        {
            // For RepositoryFullPath "C:\cfg" and fileName "alpha" this is "C:\cfg\alpha.xml".
            string pathName = Path.Combine(RepositoryFullPath, fileName + FileExtension);
            IXmlReader<T> reader = _xmlReaderFactory.Construct(pathName);
           
            if (reader.SerializeItem(configuration))            
                return pathName;

            // An empty string means the reader reported a failed write.
            return "";
        }

        private IFactory<T> _defaultSettingsProvider;
        public string FileExtension = ".xml";

        public XmlDirectoryRepository(string repositoryFullPath, IFactory<IXmlReader<T>, string> xmlReaderFactory)
        {
            RepositoryFullPath = repositoryFullPath;
            _xmlReaderFactory = xmlReaderFactory;
        }

        public XmlDirectoryRepository(string repositoryFullPath, IFactory<IXmlReader<T>, string> xmlReaderFactory, IFactory<T> defaultSettingsProvider)
            : this(repositoryFullPath, xmlReaderFactory)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
        }
        public T Load(string fileName)
        {

            IXmlReader <T> reader = _xmlReaderFactory.Construct(Path.Combine(RepositoryFullPath, fileName + FileExtension));
            var item = reader.DeserializeItem();
            // A null read is replaced by a default that is saved so later loads find a file; the
            // default is returned even if that save fails, and without a default factory null is
            // returned.
            if (item == null && _defaultSettingsProvider != null)
            {
                item = _defaultSettingsProvider.Construct();
                Save(fileName, item);

            }
            return item;
        }
        public bool Delete(string fileName)
        {
            var path = Path.Combine(RepositoryFullPath, fileName + FileExtension);
            if (File.Exists(path))
            {
                File.Delete(path);
                // True only when the file existed and is gone afterwards; a missing file gives
                // false.
                return !File.Exists(path);
            }
            return false;
           
        }

        public List<T> GetAll()
        {
            SerializedTypeProvider provider = new SerializedTypeProvider(RepositoryFullPath);
            // Lists files through the provider's *.xml filter, independent of FileExtension.
            return provider.GetObjectsFromPath<T>(true);
        }
    }
}
