/*
 * Loads Language.ini from the app bundle as trimmed UTF-8 lines and looks up strings by numeric ID
 * in the section whose header is [CurrentLanguage]. The static constructor loads the file, then
 * takes CurrentLanguage from a first line of the form CurrentLanguage=Name and otherwise keeps
 * English.
 */
namespace Shared
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using Foundation;
    public static class Language
    {
        private static List<string> currentStringList;
        public static string CurrentLanguage;
        static Language()
        {
            CurrentLanguage = "English";
            UpdateLanguage();
            if (0 < currentStringList.Count && currentStringList[0].StartsWith("CurrentLanguage="))
            {
                CurrentLanguage = currentStringList[0].Substring("CurrentLanguage=".Length);
            }
        }

        /// <summary>
        /// A missing file gives an empty list, and a read error gives the lines read so far,
        /// instead of an exception; the reader is closed in finally, and errors from closing are
        /// ignored.
        /// </summary>
        private static List<string> readStringList(string fileName, Encoding encoding)
        {
            List<string> list = new List<string>();
            StreamReader streamReader = null;
            try
            {
                string filePath = NSBundle.MainBundle.PathForResource(fileName, null);
                if (filePath == null)
                {
                    return list;
                }
                streamReader = new StreamReader(filePath, encoding);
                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    list.Add(line.Trim());
                }
                return list;
            }
            catch
            {
                return list;
            }
            finally
            {
                try
                {
                    if (streamReader != null)
                    {
                        streamReader.Close();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reloads the lines but does not read the CurrentLanguage line again.
        /// </summary>
        public static void UpdateLanguage()
        {
            currentStringList = readStringList("Language.ini", Encoding.UTF8);
        }

        public static string StringByID(int id)
        {
            bool isInLanguage = false;
            for (int i = 0; i < currentStringList.Count; i++)
            {
                string line = currentStringList[i];
                if (isInLanguage)
                {
                    if (line.Contains("=") && line.StartsWith(id + "="))
                    {
                        return line.Substring(id.ToString().Length + 1);
                    }
                }
                else if (line == "[" + CurrentLanguage + "]")
                {
                    isInLanguage = true;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Each bracketed line, in file order and with duplicates kept, gives one name.
        /// </summary>
        public static string[] GetAllLanguage()
        {
            List<string> allLanguage = new List<string>();
            for (int i = 0; i < currentStringList.Count; i++)
            {
                string line = currentStringList[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    allLanguage.Add(line.Substring(1, line.Length - 2));
                }
            }
            return allLanguage.ToArray();
        }
    }
}
