using System;
using System.IO;

namespace LMAgent
{
    /// <summary>
    /// The agent's clock, its folder, and the key file that tells a started application that this
    /// agent launched it just now.
    /// </summary>
    public class Crypto
    {
        /// <summary>
        /// The seconds since 1970-01-01 UTC of the given local time.
        /// </summary>
        public long DateTimeToUNIXTime(DateTime dtDateTime)
        {
            return (long)(dtDateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// The agent's folder, the one Program.RecordErrorMessage writes ErrLog.txt into.
        /// </summary>
        public string GetTrlAgentPath()
        {
            string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return strPath + "\\" + "Dranolix" + "\\" + "LMAgent";
        }

        public void CreateLMAgentDirectory(string strDirectoryPath)
        {
            if (!Directory.Exists(strDirectoryPath))
            {
                Directory.CreateDirectory(strDirectoryPath);
            }
        }

        /// <summary>
        /// Writes KEY.key into the folder: the encryption of the application key, a comma and the
        /// agent's Unix time.
        /// </summary>
        public void EncryptData(string strDirectoryPath, string strAppKey)
        {
            string strKeyFilePath = strDirectoryPath + "\\" + strAppKey + ".key";
            File.WriteAllText(strKeyFilePath, LMAFileCrypto.Encrypt(strAppKey + "," + Program.UnixTimeOnAgent));
        }
    }
}
