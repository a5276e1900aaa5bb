/*
 * Resolves file paths inside a per-application folder under the user's roaming application data.
 * The folder is the ApplicationData special folder plus three levels taken from AppInfo: the
 * application name from the vendor info manager, the platform and the app. GetFileFullPath removes
 * < and > from the name and creates the folder when it is missing. It then handles an existing
 * file according to FileExistsAction: delete it, pick a numbered name, or try deleting and fall
 * back to a number. Any exception, including one from a null name, yields an empty string instead
 * of a path.
 */
using System;
using System.IO;
using System.Windows;
using Tallenex.CommonInterfaces.UI;
using Tallenex.Pelvodor.Mui;

namespace Tallenex.CommonInterfaces.Utils
{
    public static class ApplicationDataUtils
    {
        public static string GetApplicationDataAndToolFolder()
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var appDataAndToolPath = Path.Combine(appDataPath, AppInfo.ApplicationInfo.VendorInfoManager.GetAppNamePelvodor());
            appDataAndToolPath = Path.Combine(appDataAndToolPath, AppInfo.ApplicationInfo.PlatformInformation.Platform.ToString());
            appDataAndToolPath = Path.Combine(appDataAndToolPath, AppInfo.ApplicationInfo.PlatformInformation.App.ToString());
            return appDataAndToolPath;
        }

        public static string GetFileFullPath(string fileName, FileExistsAction fileExistsAction)
        {
            try
            {
                fileName = FileNameUtils.PrepareFileName(fileName);

                var appDataAndToolPath = ApplicationDataUtils.GetApplicationDataAndToolFolder();

                if (!Directory.Exists(appDataAndToolPath))
                {
                    Directory.CreateDirectory(appDataAndToolPath);
                }

                var filePath = Path.Combine(appDataAndToolPath, fileName);

                if (File.Exists(filePath))
                {
                    // Other actions, such as None, return the existing file's path unchanged.
                    switch (fileExistsAction)
                    {
                        // DeleteFile swallows errors, so a file that could not be deleted is still
                        // returned under its own name.
                        case FileExistsAction.Delete:
                            InputOutputUtilities.DeleteFile(filePath);
                            break;

                        // The file is deleted when possible; if deletion throws, the first free
                        // numbered name is used, e.g. "log.txt" becomes "log1.txt", or "log2.txt"
                        // if that exists too.
                        case FileExistsAction.DeleteOrAddIndex:
                            try
                            {
                                File.Delete(filePath);
                            }
                            catch (Exception)
                            {
                                int index = 1;
                                do
                                {
                                    var newName = Path.GetFileNameWithoutExtension(fileName) + index + Path.GetExtension(fileName);
                                    filePath = Path.Combine(appDataAndToolPath, newName);
                                    index++;

                                }
                                while (File.Exists(filePath));
                            }
                            break;

                        // Numbering starts at 1 and the original name is never returned, since it
                        // already exists.
                        case FileExistsAction.AddIndex:
                            int counter = 1;
                            do
                            {
                                var newName = Path.GetFileNameWithoutExtension(fileName) + counter + Path.GetExtension(fileName);
                                filePath = Path.Combine(appDataAndToolPath, newName);
                                counter++;
                            }
                            while (File.Exists(filePath));

                            break;
                    }
                }

                return filePath;
            }
            catch
            {
            }
            return string.Empty;
        }

    }
}
