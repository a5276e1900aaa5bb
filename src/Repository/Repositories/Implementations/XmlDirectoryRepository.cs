/*
 * Stores each item of type T as its own XML file in a directory, with the file name built from a
 * caller-given name plus FileExtension. Save, Load and Delete all build the same full path. Save
 * and Load get a fresh reader from the factory for that path on every call. When a file yields
 * nothing, Load can build a default item and write it back through Save. GetAll reads every object
 * of type T found under the directory.
 */
using Tallenex.CommonInterfaces;
using Tallenex.CommonInterfaces.Repositories;
using Tallenex.CommonInterfaces.Repositories.Interfaces;
using Tallenex.CommonInterfaces.XMLClasses.Interfaces;
using System.Collections.Generic;
using System.IO;

namespace Tallenex.Repository.Repositories.Implementations
{
    public class XmlDirectoryRepository<T> : IDirectoryRepository<T>
    {
        public string RepositoryFullPath { get; set; } /*Откуда тянуть данные*/

        private IFactory<IXmlReader<T>, string> _xmlReaderFactory;  /*Фабрика ридеров для xml файлов*/
        private IFactory<T> _defaultSettingsProvider;    /*Провайдер для уствновки настроек*/
        /// <summary>
        /// The path is RepositoryFullPath, fileName and FileExtension combined, so "cfg" and "main"
        /// give "cfg\main.xml" on Windows. The full path is returned on success and an empty string
        /// when SerializeItem reports failure.
        /// </summary>
        public string Save(string fileName, T configuration)
        {
            string fullPath = Path.Combine(RepositoryFullPath, fileName + FileExtension);
            IXmlReader<T> reader = _xmlReaderFactory.Construct(fullPath);
            if (reader.SerializeItem(configuration))
            {
                return fullPath;
            }
            return "";
        }
        /// <summary>
        /// This is a public, changeable field read by Save, Load and Delete, so changing it changes
        /// which files all three address.
        /// </summary>
        public string FileExtension = ".xml";
        public XmlDirectoryRepository(string repositoryFullPath, IFactory<IXmlReader<T>, string> xmlReaderFactory)
        {
            this.RepositoryFullPath = repositoryFullPath;
            _xmlReaderFactory = xmlReaderFactory;
        }
        public XmlDirectoryRepository(string repositoryFullPath, 
                                      IFactory<IXmlReader<T>, string> xmlReaderFactory,
                                      IFactory<T> defaultSettingsProvider) 
                                      : this (repositoryFullPath, xmlReaderFactory)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
        }
        /// <summary>
        /// A null result from the reader is replaced with a default only when a provider was passed
        /// in. The default is then saved at once under the same name, and the result of that Save
        /// is ignored. Without a provider, null is returned.
        /// </summary>
        public T Load(string fileName)
        {
            IXmlReader<T> reader = _xmlReaderFactory.Construct(Path.Combine(RepositoryFullPath, fileName + FileExtension));
            T res = reader.DeserializeItem();
            if (res == null && _defaultSettingsProvider != null)
            {
                res = _defaultSettingsProvider.Construct();
                //Сразу сохраняем настройки по умолчанию.
                Save(fileName, res);
            }
            return res;
        }
        /// <summary>
        /// Returns true only if the file existed and is gone after deletion. A missing file gives
        /// false.
        /// </summary>
        public bool Delete(string fileName)
        {
            string fullPath = Path.Combine(RepositoryFullPath, fileName + FileExtension);
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
                return (!File.Exists(fullPath));
            }
            return false;
        }
        public List<T> GetAll()
        {
            SerializedTypeProvider provider = new SerializedTypeProvider(RepositoryFullPath);
            return provider.GetObjectsFromPath<T>(true);
        }
    }

}
