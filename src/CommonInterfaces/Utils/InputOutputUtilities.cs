/*
 * Thin wrappers around System.IO file and directory calls that swallow exceptions and report
 * failure through their return values. The file list gives null, the boolean checks and
 * CreateDirectory give false, and the path helpers give an empty string. The void methods give no
 * sign of failure, so a caller that needs to know must check the file system afterwards.
 * FileExists also retries with an HTML-decoded path through StringUtils.DecodeString.
 * RenameDirectory checks the source through DirectoryExists first.
 */
using Tallenex.CommonInterfaces.BaseClasses;
using Tallenex.Utilities;
using System;
using System.IO;
using System.Linq;
using System.Web;

namespace Tallenex.CommonInterfaces.Utils
{
    public class InputOutputUtilities
    {
        /// <summary>
        /// Returns null, not an empty array, when the folder is missing or the pattern is rejected.
        /// </summary>
        public static string[] GetFilesFiltered(String path, string filter, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            String[] files = null;
            try
            {
                files = Directory.GetFiles(path, filter, searchOption);
            }
            catch
            {
            }
            return files;
        }

        public static void DeleteFile(string fullFileName)
        {
            try
            {
                File.Delete(fullFileName);
            }
            catch (Exception)
            {
            }
        }

        public static bool CreateDirectory(string fullpath)
        {
            try
            {
                Directory.CreateDirectory(fullpath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns empty unless the file exists, unlike GetFileName, which works on any non-blank
        /// string.
        /// </summary>
        public static string GetFileDirectoryPath(string filePath)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    return Path.GetDirectoryName(filePath);
                }
            }
            catch
            {
            }
            return String.Empty;
        }

        public static string GetFileName(string file)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(file))
                {
                    return Path.GetFileName(file);
                }
            }
            catch
            {
            }
            return String.Empty;
        }

        public static string GetFileNameWithoutExtension(string file)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(file))
                {
                    return Path.GetFileNameWithoutExtension(file);
                }
            }
            catch
            {
            }
            return String.Empty;
        }

        /// <summary>
        /// All directories are created before any file is copied, so each target folder is in
        /// place. A failure on a single directory or file is skipped and the rest continue.
        /// </summary>
        public static void CopyDirectoryAndSubDirectories(string sourceDirectory, string destDirectory, bool overwriteFiles = true, string copyFilesFilter = "*.*")
        {
            try
            {
                // Create sub directories structure
                foreach (string dirPath in Directory.GetDirectories(sourceDirectory, "*", SearchOption.AllDirectories))
                {
                    try
                    {
                        // Only the leading source path is swapped for the destination.
                        Directory.CreateDirectory(destDirectory + dirPath.Substring(sourceDirectory.Length));
                    }
                    catch
                    {
                    }
                }

                // Copy files
                foreach (string newPath in Directory.GetFiles(sourceDirectory, copyFilesFilter, SearchOption.AllDirectories))
                {
                    try
                    {
                        // The same prefix swap as for directories: with source C:\a and
                        // destination D:\b, C:\a\x\f.txt goes to D:\b\x\f.txt. destDirectory
                        // itself is created only as the parent of a copied subdirectory.
                        File.Copy(newPath, destDirectory + newPath.Substring(sourceDirectory.Length), overwriteFiles);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Directory.Move throws when the target already exists, and that is swallowed here.
        /// </summary>
        public static void RenameDirectory(string currentDirectory, string newDirectory)
        {
            try
            {
                if (DirectoryExists(currentDirectory))
                {
                    Directory.Move(currentDirectory, newDirectory);
                }
            }
            catch
            {
            }
        }

        public static void DeleteDirectory(string currentDirectory)
        {
            try
            {
                if (Directory.Exists(currentDirectory))
                {
                    // The recursive flag removes all contents along with the directory.
                    Directory.Delete(currentDirectory, true);
                }
            }
            catch
            {
            }
        }

        public static bool FileExists(string filePath)
        {
            bool isExists = false;
            try
            {
                if (!String.IsNullOrWhiteSpace(filePath))
                {
                    isExists = File.Exists(filePath);
                    // For example, "a&amp;b.txt" is also checked as "a&b.txt".
                    if (!isExists && filePath.Contains('&'))
                    {
                        isExists = File.Exists(StringUtils.DecodeString(filePath));
                    }
                }
            }
            catch
            {
            }
            return isExists;
        }

        public static bool DirectoryExists(string dir)
        {
            bool isExists = false;
            try
            {
                if (!String.IsNullOrWhiteSpace(dir))
                {
                    isExists = Directory.Exists(dir);
                }
            }
            catch
            {
            }
            return isExists;
        }
    }
}
