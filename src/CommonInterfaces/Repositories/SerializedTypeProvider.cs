/*
 * Reads the *.xml files at the top level of a folder and deserializes each as the requested type,
 * returning the objects alone or paired with their file paths. A static helper scans the folder of
 * one full path and returns only the object from that exact file. A file that throws or yields
 * null is skipped. Errors from checking or listing the folder are swallowed, so callers receive an
 * empty or partial list, or null, instead of an exception.
 */
using Tallenex.CommonInterfaces.SerializationClasses;
using Tallenex.CommonInterfaces.Utils;
using Tallenex.Utilities;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tallenex.CommonInterfaces.Repositories
{
    public class SerializedTypeProvider
    {
        /// <summary>
        /// Bare file names with extension, such as "default.xml", to skip; null or empty skips
        /// nothing, and only GetObjectsAndFileInfoFromPath consults this list.
        /// </summary>
        private List<string> _excludeNames;
        public List<string> ExcludeNames
        {
            get => _excludeNames;
            set => _excludeNames = value;
            
        }

        /// <summary>
        /// Search pattern for both instance methods, which list only the top directory and never
        /// subfolders.
        /// </summary>
        private string _fileFilter = "*.xml";
        private string _path;

        public SerializedTypeProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Returns the objects without their paths; the flag is passed unchanged to
        /// Serializer.DeserializeXml for each file.
        /// </summary>
        public List<T> GetObjectsFromPath<T>(bool useCanDeserializeToCheck = false)
        {
            List<T> list = new List<T>();
            try
            {
                if (Directory.Exists(_path))
                {
                    string[] files = Utils.InputOutputUtilities.GetFilesFiltered(_path, _fileFilter, SearchOption.TopDirectoryOnly);
                    if (files != null)
                    {
                        foreach (string file in files)
                        {
                            // A failing file is skipped, so one bad file does not stop the
                            // remaining files from loading.
                            try
                            {
                                T item = (T)Serializer.DeserializeXml(typeof(T), file, useCanDeserializeToCheck);
                                if (item != null)
                                {
                                    list.Add(item);
                                }
                            }
                            catch
                            {
                                continue;
                            }
                        }
                    }
                }

            }
            catch
            {
            }
            // Reached with an empty list when the folder is missing or listing it throws.
            return list;

        }
        /// <summary>
        /// Same scan as GetObjectsFromPath, but keeps each object's full path and skips excluded
        /// names.
        /// </summary>
        public List<DeserializedObjectFromFile<T>> GetObjectsAndFileInfoFromPath<T>(bool useCanDeserializeToCheck = false)
        {
            List<DeserializedObjectFromFile<T>> list = new List<DeserializedObjectFromFile<T>>();
            try
            {
                if (Directory.Exists(_path))
                {
                    string[] files = Utils.InputOutputUtilities.GetFilesFiltered(_path, _fileFilter, SearchOption.TopDirectoryOnly);
                    if (files != null)
                    {
                        foreach (string fileName in files)
                        {
                            try
                            {
                                
                                // Exact, case-sensitive match on the name with extension: with
                                // ExcludeNames ["default.xml"], "cfg\default.xml" is skipped but
                                // "cfg\Default.xml" is still loaded.
                                if (!CollectionUtils.IsNullOrEmptyIList(_excludeNames) && _excludeNames.Any(x => Path.GetFileName(fileName) ==  x))
                                    continue;

                                T item = (T)Serializer.DeserializeXml(typeof(T), fileName, useCanDeserializeToCheck);
                                if (item != null)
                                {
                                    list.Add(new DeserializedObjectFromFile<T>(item, fileName));
                                }
                            }
                            catch
                            {
                                continue;
                            }
                        }
                    }
                }

            }
            catch
            {
            }
            return list;

        }

        /// <summary>
        /// Scans the whole folder of fullPath and stops at the file equal to fullPath. Returns null
        /// when that file is missing or does not deserialize.
        /// </summary>
        public static DeserializedObjectFromFile<T> GetObjectAndFileInfoFromFullPath<T>(string fullPath)
        {
            // Stays null unless the matching file yields a non-null object.
            DeserializedObjectFromFile<T> retVal = null;

            try
            {
                // For "C:\cfg\a.xml" this is "C:\cfg"; for a root or null path it is null, and
                // Directory.Exists then returns false, so the result is null.
                string directoryPath =  Path.GetDirectoryName(fullPath);
                if (Directory.Exists(directoryPath))
                {
                    // A literal pattern is needed because the static method has no instance
                    // filter; a fullPath that does not match "*.xml" is never listed.
                    string[] files = Utils.InputOutputUtilities.GetFilesFiltered(directoryPath, "*.xml", SearchOption.TopDirectoryOnly);
                    if (files != null)
                    {
                        foreach (string fileName in files)
                        {
                            try
                            {
                                // An exact, case-sensitive string comparison against the paths
                                // the file listing returns; other files are not read.
                                if (fileName != fullPath)
                                    continue;
                                T item = (T)Serializer.DeserializeXml(typeof(T), fileName, false);
                                if (item != null)
                                {
                                    retVal = new DeserializedObjectFromFile<T>(item, fileName);
                                    // Stop once the requested file has been read.
                                    break;
                                }
                            }
                            catch
                            {
                                continue;
                            }
                        }
                    }
                }

            }
            catch
            {
            }
            return retVal;
        }
    }


}
