/*
 * Checks, cleans and reports file names against the platform's invalid file-name characters.
 * IsFileNameValid rejects null, empty and names that contain any such character, and can show a
 * localized message that lists those characters. ShowInvalidFilesMassage reports several bad names
 * at once. PrepareFileName only strips angle brackets, while FixFileNameValid replaces each
 * invalid character with an underscore.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using Tallenex.Pelvodor.Mui;
using Localization = Tallenex.Pelvodor.Mui.Localization;
using System.Linq;

namespace Tallenex.CommonInterfaces.Utils
{
    public static class FileNameUtils
    {
        public static bool IsFileNameValid(string fileName, bool showDialog = true)
        {
            var isValidFileName = IsValidFileName(fileName);
            if (!isValidFileName && showDialog)
            {
                MessageBox.Show(string.Format(Localization.GetString("globalMessageFileNameIsNotValid"), Path.GetInvalidFileNameChars().Aggregate("", (x, y) => x + ", " + y)));
            }
            return isValidFileName;
        }

        private static bool IsValidFileName(string fileName)
        {
            // Whitespace-only names pass, since spaces are allowed characters.
            return !string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// A null name throws NullReferenceException at the first Replace.
        /// </summary>
        public static string PrepareFileName(string fileName)
        {
            var tempFileName = fileName;
            tempFileName = tempFileName.Replace("<", "");
            tempFileName = tempFileName.Replace(">", "");
            return tempFileName;
        }

        /// <summary>
        /// Needs at least one name, since the first one seeds the list; ["a","b"] is shown as "a",
        /// "b" with the quotes.
        /// </summary>
        public static void ShowInvalidFilesMassage(List<string> invalidFileNames)
        {
            var invalidFielsString = string.Format(Localization.GetString("globalMessageFileNamesAreInvalid"),
                invalidFileNames.Skip(1).Aggregate("\"" + invalidFileNames[0] + "\"", (x, y) => x + ", \"" + y + "\""),
                Path.GetInvalidFileNameChars().Aggregate("", (x, y) => x + ", " + y)
                );

            MessageBox.Show(invalidFielsString);
        }

        /// <summary>
        /// For example, "a:b?c" becomes "a_b_c". A null name makes the loop throw, and the catch
        /// returns that null.
        /// </summary>
        public static string FixFileNameValid(string fileName)
        {
            try
            {
                string newStr = "";
                foreach (char c in fileName)
                {
                    if (System.IO.Path.GetInvalidFileNameChars().Any(x => x == c))
                    {
                        newStr += "_";
                    }
                    else
                    {
                        newStr += c;
                    }
                }
                return newStr;
            }
            catch
            {
            }

            return fileName;
        }

    }
}
