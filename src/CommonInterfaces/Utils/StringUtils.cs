/*
 * String helpers for removing angle brackets from file names, turning numbers into
 * spreadsheet-style column letters, and decoding HTML entities.
 */
using System;
using System.Xml.Serialization;
using System.Web;
using Tallenex.CommonInterfaces;
using Tallenex.CommonInterfaces.BaseClasses;

namespace Tallenex.CommonInterfaces.Utils
{
    public class StringUtils
    {
        public static string PrepareFileName(string fileName)
        {
            var tempFileName = fileName;
            tempFileName = tempFileName.Replace("<", "");
            tempFileName = tempFileName.Replace(">", "");
            return tempFileName;
        }

        /// <summary>
        /// Bijective base 26: 1 gives a, 26 gives z, 27 gives aa. For 28, 27 / 26 = 1 gives the
        /// prefix a and 27 % 26 = 1 gives b, so the result is ab. Zero returns an empty string.
        /// </summary>
        public static string NumberToLetterLower(int number)
        {
            if (number == 0)
                return "";

            return NumberToLetterLower((number - 1) / 26) +
                (char)('a' + ((number - 1) % 26));
        }

        public static string NumberToLetter(int number)
        {
            if (number == 0)
                return "";

            return NumberToLetter((number - 1) / 26) +
                (char)('A' + ((number - 1) % 26));
        }

        /// <summary>
        /// Null or whitespace input is returned unchanged.
        /// </summary>
        public static string DecodeString(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                s = HttpUtility.HtmlDecode(s);
            }
            return s;
        }

    }
}
