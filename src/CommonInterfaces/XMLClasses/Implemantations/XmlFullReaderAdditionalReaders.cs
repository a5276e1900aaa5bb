/*
 * Extends XmlFullReader with fallback sources. The primary file is read first. If that gives
 * nothing, each additional reader is asked in list order and the first non-null result is used.
 * With serializeOnResult, that result is also written to the primary path, so the next read finds
 * it there. An exception anywhere ends the search and returns whatever item was found so far,
 * which may be null.
 */
using Tallenex.CommonInterfaces.SerializationClasses;
using Tallenex.CommonInterfaces.XMLClasses.Interfaces;
using System.Collections.Generic;
using System.Xml.Serialization;
using Tallenex.CommonInterfaces.Utils;
using Tallenex.Utilities;

namespace Tallenex.CommonInterfaces.XMLClasses.Implemantations
{
    public class XmlFullReaderAdditionalReaders<T> : XmlFullReader<T>
       where T : class
    {
        /// <summary>
        /// A separate copy of the flag is kept, since the base class keeps its own copy private.
        /// </summary>
        private bool _checkForCanDeserialize;
        private List<IXmlReader<T>> _additionalReaders;
        private bool _serializeOnResult;

        public XmlFullReaderAdditionalReaders(string repositoryPath, List<IXmlReader<T>> additionalReaders, bool serializeOnResult, bool checkForCanDeserialize) : base(repositoryPath, checkForCanDeserialize)
        {
            this._serializeOnResult = serializeOnResult;
            this._checkForCanDeserialize = checkForCanDeserialize;
            this._additionalReaders = additionalReaders;
        }

        public override T DeserializeItem()
        {
            T item = default(T);
            try
            {
                if (InputOutputUtilities.FileExists(base.XmlFilePath))
                {
                    item = Serializer.DeserializeXml(typeof(T), base.XmlFilePath, this._checkForCanDeserialize) as T;
                }

                if (item == null && !CollectionUtils.IsNullOrEmptyIList(this._additionalReaders))
                {
                    foreach (IXmlReader<T> xmlReader in this._additionalReaders)
                    {
                        item = xmlReader.DeserializeItem();
                        if (item != null)
                        {
                            if (this._serializeOnResult)
                            {
                                // A failed write does not discard the item: errors from
                                // SerializeItem are caught and the found item is still returned.
                                this.SerializeItem(item);
                            }
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return item;
        }
    }
}
