using System;
using System.Collections.Generic;
using System.IO;

namespace LMAgent
{
    /// <summary>
    /// Reads an .INI file as Windows' profile-string functions do: section and key names match
    /// without regard to case, values are trimmed, and the first section or key of a name counts.
    /// </summary>
    public static class IniFileService
    {
        private static string strINIFilePath = "";
        private static string strINISection = "";

        /// <summary>
        /// Remembers the file and the section for the calls below. False when the file does not
        /// hold that section.
        /// </summary>
        public static bool SetINIFileInfo(string filePath, string section)
        {
            strINIFilePath = filePath;
            strINISection = section;
            return IsSectionExist(section);
        }

        public static bool IsSectionExist(string section)
        {
            return ReadSection(section) != null;
        }

        /// <summary>
        /// The key's value in the remembered section and its length; a missing key gives the
        /// default and the default's length.
        /// </summary>
        public static int GetINIFileString(string key, string defaultValue, out string value)
        {
            Dictionary<string, string> keys = ReadSection(strINISection);
            if (keys == null || !keys.TryGetValue(key.Trim(), out value))
            {
                value = defaultValue;
            }
            return value.Length;
        }

        /// <summary>
        /// The keys and values of the section in the remembered file, or null when the file or the
        /// section is missing.
        /// </summary>
        private static Dictionary<string, string> ReadSection(string section)
        {
            if (!File.Exists(strINIFilePath))
            {
                return null;
            }

            Dictionary<string, string> keys = null;
            foreach (string strFileLine in File.ReadAllLines(strINIFilePath))
            {
                string strLine = strFileLine.Trim();
                if (strLine.StartsWith("["))
                {
                    if (keys != null)
                    {
                        break;
                    }
                    int iEnd = strLine.IndexOf(']');
                    if (iEnd > 0 && string.Equals(strLine.Substring(1, iEnd - 1).Trim(), section.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    }
                    continue;
                }

                int iEqual = strLine.IndexOf('=');
                if (keys != null && iEqual > 0)
                {
                    string strKey = strLine.Substring(0, iEqual).Trim();
                    if (!keys.ContainsKey(strKey))
                    {
                        keys.Add(strKey, strLine.Substring(iEqual + 1).Trim());
                    }
                }
            }
            return keys;
        }
    }
}
