/*
 * Static helpers that test values for null or emptiness, check integer strings, read UTC time, and
 * sort file names by extension; the document test accepts every image type too.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace EAD_Project.Utils
{
    public class App_Utils
    {
        
        public static bool isNull(object obj)
        {
            if(obj == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A string of only spaces is not empty here, so it returns false.
        /// </summary>
        public static bool isNullOrEmptyStr(string str)
        {
            if(str == null || "" == str)
            {
                return true;
            }
            return false;
        }

        public static bool isNullOrEmptyList<T>(List<T> list)
        {
            if(list == null || list.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// TryParse rejects null, decimals and values outside the int range: "42" gives true, "4.2"
        /// and "3000000000" give false.
        /// </summary>
        public static bool isValidNum(string number)
        {
            int checkedVal = -1;
            return int.TryParse(number, out checkedVal);
        }

        public static DateTime getCurrentUtcTime()
        {
            return DateTime.UtcNow;
        }

        public static bool isImage(string fileName)
        {
            // Only image files may be saved into the web-served image folders.
            string ext = System.IO.Path.GetExtension(fileName).ToLower();
            // Matching uses the lowercased extension, so "Photo.JPG" yields ".jpg" and passes,
            // while a name with no extension fails.
            return ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".gif" || ext == ".bmp";
        }

        public static bool isDocument(string fileName)
        {
            // Lectures are documents or images; nothing that the server would run is saved.
            string ext = System.IO.Path.GetExtension(fileName).ToLower();
            return isImage(fileName) || ext == ".pdf" || ext == ".txt" || ext == ".doc" || ext == ".docx" || ext == ".ppt" || ext == ".pptx";
        }
    }
}
