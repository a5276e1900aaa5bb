/*
 * Keeps a single item in one XML file through an injected reader. An optional provider supplies a
 * default item, and optional functions transform the item on load and on save. Mode decides
 * whether Save writes anything. Load runs its steps in a fixed order: deserialize, transform, fall
 * back to the default, then save that default unless the repository is read-only.
 */
using Tallenex.CommonInterfaces;
using Tallenex.CommonInterfaces.Repositories;
using Tallenex.CommonInterfaces.Repositories.Interfaces;
using Tallenex.CommonInterfaces.XMLClasses;
using Tallenex.CommonInterfaces.XMLClasses.Interfaces;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Tallenex.Repository.Repositories.Implementations
{
    public class XmlFileRepository<T> : IRepository<T>
    {
        public string RepositoryFullPath { get; private set; } /*Откуда тянуть данные*/

        private IXmlReader<T> _xmlReader;
        private IFactory<T> _defaultSettingsProvider;    /*Провайдер для устновки настроек*/

        /// <summary>
        /// This runs only on a non-null deserialized item. A default built by the provider skips
        /// it.
        /// </summary>
        private Func<T, T> _loadProcessingFunc = null; /*Функция для обработки настроек при загрузке*/
        private Func<T, T> _saveProcessingFunc = null; /*Функция для обработки настроек при сохранении*/
        /// <summary>
        /// In Full mode, the save function runs on a non-null item before it is written. Read mode
        /// reports success without writing, and any other mode returns false. The transformed item
        /// is a local copy, so the caller's variable keeps the value it passed in.
        /// </summary>
        public bool Save(T item)
        {
            if (Mode == RepositoryMode.Full)
            {
                if (item != null && _saveProcessingFunc != null)
                {
                    //Обрабатываем функцикей
                    item = _saveProcessingFunc(item);
                }
                return _xmlReader.SerializeItem(item);
            }
            else if (Mode == RepositoryMode.Read)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Full is the default, so a repository writes unless Mode is changed.
        /// </summary>
        public RepositoryMode Mode { get; set; } = RepositoryMode.Full;
        public XmlFileRepository(string repositoryFullPath, IXmlReader<T> xmlReader)
        {
            this.RepositoryFullPath = repositoryFullPath;
            _xmlReader = xmlReader;
        }
        public XmlFileRepository(string repositoryFullPath, IXmlReader<T> xmlReader, IFactory<T> defaultSettingsProvider) : this(repositoryFullPath, xmlReader)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
        }
        public XmlFileRepository(string repositoryFullPath,
                      IXmlReader<T> xmlReader,
                      IFactory<T> defaultSettingsProvider,
                      Func<T, T> loadProcessingFunc,
                      Func<T, T> saveProcessingFunc) : this(repositoryFullPath, xmlReader, defaultSettingsProvider)
        {
            _loadProcessingFunc = loadProcessingFunc;
            _saveProcessingFunc = saveProcessingFunc;
        }
        public T Load()
        {
            T res = _xmlReader.DeserializeItem();
            if (res != null && _loadProcessingFunc != null)
            {
                //Обрабатываем функцикей
                res = _loadProcessingFunc(res);
            }

            // This also triggers when the load function itself returns null. The default is not
            // passed through the load function.
            if (res == null && _defaultSettingsProvider != null)
            {
                res = _defaultSettingsProvider.Construct();
                // In a mode other than Full or Read this Save call does nothing and returns false.
                // Its result is ignored either way.
                if (Mode != RepositoryMode.Read)
                {
                    //Сразу сохраняем настройки по умолчанию.
                    Save(res);
                }
            }
            return res;
        }
        /// <summary>
        /// RepositoryFullPath is treated as the file itself here, not as a directory. Deletion
        /// ignores Mode. Returns true only if the file existed and no longer exists afterwards.
        /// </summary>
        public bool Delete()
        {
            if (File.Exists(RepositoryFullPath))
            {
                File.Delete(RepositoryFullPath);
                return (!File.Exists(RepositoryFullPath));
            }
            return false;
        }
    }
}
