/*
 * Launches registered programs, or reports on their versions, as directed by an encrypted
 * configuration file whose path is the first command-line argument; with no argument Main does
 * nothing. Main decrypts that file, writes the plain text to a temporary INI file and walks the
 * numbered application sections in order, stopping at the first missing one. For an activate
 * command it reads the installed program's details from the local-machine registry, fills the
 * command-line template with escaped launch parameters, compares the agent clock with a server
 * timestamp and starts the program through RunProcess. For a version-check command it compares the
 * registered version with the required one and collects the results for a dialog shown after the
 * loop. Problems go through RecordErrorMessage to a log kept open in the static writer, and many
 * fatal cases end the process with exit code 1.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace LMAgent
{
    static class Program
    {
        #region Static data members

        /// <summary>
        /// Used as the caption of every message box shown by this class.
        /// </summary>
        public const string cstrLearnMateAgent = "LearnMate Agent";

        #region const error code
        /// <summary>
        /// Win32 native error codes, compared against Win32Exception.NativeErrorCode in RunProcess
        /// and against the code RunProcess hands back to Main.
        /// </summary>
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_ACCESS_DENIED = 5;
        #endregion const error code

        #region const strings of .INI File
        //lma file keys:
        private const string cstrGeneral = "General";
        private const string cstrLMAFileVersion = "LMAFileVersion";
        private const string cstrAgentCommand = "AgentCommand";
        private const string cstrAppActivate = "APPACTIVATE";
        private const string cstrCheckVersion = "CHECKVERSION";
        private const string cstrAppName = "ApplicationName";
        private const string cstrAppKey = "ApplicationKey";
        private const string cstrInstallationlink = "InstallationLink";
        private const string cstrLaunchParams = "LaunchParams";      
        private const string cstrServerVersion = "ServerVersion";
        private const string cstrApplSection = "Application_";

        //Crypto key:
        private const string cstrPublicInfo = "PublicInfo";

        //registry keys:
        private const string cstrCommandLine = "CommandLine";
        private const string cstrExeName = "ExeName";
        private const string cstrPath = "Path";
        private const string cstrWndTitle = "WndTitle";
        private const string cstrVersion = "Version";       
        private const string cstrErLicV = "ErLicV";            
        #endregion const strings of .INI File

        /// <summary>
        /// Bounds both the section loop in Main and the size of the version-check array, so the
        /// index i - 1 used for section i always stays within 0..99.
        /// </summary>
        private const int ciMaxNumberOfApplications = 100;

        #endregion static data members 

        #region Static Properties

        /// <summary>
        /// Set by Main to the number of sections read before the loop stopped, and passed with the
        /// version-check array to the dialog.
        /// </summary>
        public static int NumberApplications
        {
            get
            {
                return iNumberApplications;
            }
            set
            {
                iNumberApplications = value;
            }
        }

        /// <summary>
        /// Holds the agent clock, as returned by Crypto.DateTimeToUNIXTime, captured when Main
        /// starts.
        /// </summary>
        public static double UnixTimeOnAgent
        {
            get
            {
                return unixTimeOnAgent;
            }
            set
            {
                unixTimeOnAgent = value;
            }
        }

        /// <summary>
        /// Agent time minus server time. It starts at -1000, so if no server time is parsed it
        /// stays outside the ±180 window checked in Main.
        /// </summary>
        public static double ElapsedTime
        {
            get
            {
                return dElapsedTime;
            }
            set
            {
                dElapsedTime = value;
            }
        }

        /// <summary>
        /// Server timestamp taken from the second comma-separated field of the decrypted PublicInfo
        /// value; -1 until one is parsed.
        /// </summary>
        public static double FromServerTime
        {
            get
            {
                return dFromServerTime;
            }
            set
            {
                dFromServerTime = value;
            }
        }

        #endregion Static Properties

        #region Static Methods
        /// <summary>
        /// Shows an information box naming the missing application and advising on administrator
        /// rights; it returns nothing and does not end the process.
        /// </summary>
        public static void NonAdministratorExit(string strApplicName)
        {
            const string cstrTheRequiredApplication = "The required application - ";
            const string cstrIsNotInstalled = " - isn't installed on your computer.\nThe appropriate software package should be downloaded and installed.";

            const string cstrNoAdminRight = "\nMake sure you have administrator rights to install software on your computer. Otherwise, please ask your Windows System Administrator to download and install the required software.";
            MessageBox.Show(cstrTheRequiredApplication + strApplicName + cstrIsNotInstalled + cstrNoAdminRight, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns true only when the user clicks OK; Cancel or closing the box gives false.
        /// </summary>
        public static bool NonAdministratorWarning()
        {          
            const string cstrClickOK = " Click OK to continue.";
            const string cstrNoAdminRight = "\nMake sure you have administrator rights to install software on your computer. Otherwise, please ask your Windows System Administrator to download and install the required software.";
            DialogResult ret;
            ret = MessageBox.Show(cstrNoAdminRight + "\n" + cstrClickOK, cstrLearnMateAgent, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            return ret == DialogResult.OK;
        }

        [STAThread]
        static void Main()
        {
            string strLaunchParams= "";
            string strPublicInfo="";
		    string strDirectoryPath = "";
            string strTmpFilePath = "";
            const string cstrInvalidPublicInfo = "Improper .LMA configuration file.\nPublicInfo entry entry doesn't exists";
            // One slot per possible section. Slot i - 1 is filled only for a section i whose
            // command is a version check, so other slots keep their default value.
            CheckVersionInfo[] CheckVersionInfoArray = new CheckVersionInfo[ciMaxNumberOfApplications];
            bool bCheckVersionFlag = false;

            Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			
			//Get Current Command Line
			string[] commandLineArgs = System.Environment.GetCommandLineArgs();
			if (commandLineArgs.Length > 1)
			{   // get the name of the file - first parameter
                // The argument is the path of the encrypted file, not the data itself;
                // File.ReadAllText throws if it cannot be read.
                string strEncryptedPathName = commandLineArgs[1];
                DateTime dtDateOnAgent = System.DateTime.Now;
                Crypto objCrypto = new Crypto();
                // The agent time is captured before any decryption or INI work, and is later
                // compared with the server time from PublicInfo.
                unixTimeOnAgent = objCrypto.DateTimeToUNIXTime(dtDateOnAgent);

                //Read all text from file strInputFileName:
                string strEncryptedData = File.ReadAllText(strEncryptedPathName);
                string strDecryptedData = "";

                //Decrypt the data:
                LMAFileCrypto.DecryptReturn DecryptResult;
                DecryptResult = LMAFileCrypto.Decrypt(strEncryptedData, out strDecryptedData);

                // Only these two results end the process; any other result continues with whatever
                // strDecryptedData holds.
                switch (DecryptResult)
                { 
                    case LMAFileCrypto.DecryptReturn.InputStringLengthIsNotEven:
                        RecordErrorMessage("Server time problem No.4");                    
                        Environment.Exit(1);
                        return;

                    case LMAFileCrypto.DecryptReturn.ImproperInputStringEncryption:
                        RecordErrorMessage("Server time problem No.5");
                        Environment.Exit(1);
                        return;
                }

                //Write the decrypted data into temporary file. It is required for the .INI File module:
                string strTrlPath = objCrypto.GetTrlAgentPath();
                // Makes sure the directory exists before the temporary file is written into it.
                objCrypto.CreateLMAgentDirectory(strTrlPath);
               
                // The temporary file holds the decrypted text. It is deleted before several of the
                // exits below, when the section loop stops, and once more after the loop.
                strTmpFilePath = strTrlPath + "\\Tmp.tmp";
                File.WriteAllText(strTmpFilePath, strDecryptedData);

                string strLMAFileVersion;

                //Start analising decrypted data:
                if (IniFileService.SetINIFileInfo(strTmpFilePath, cstrGeneral) == false)
                {
                    DeleteFile(strTmpFilePath);
                    RecordErrorMessage("Improper configuration file No.4");
                    Environment.Exit(1);
                    return;
                }

                IniFileService.GetINIFileString(cstrLMAFileVersion, "", out strLMAFileVersion);
                // Reset before the scan. The count itself is taken from the loop variable once the
                // loop ends.
                iNumberApplications = 0;

                int i;
                // Sections are read in order as Application_1, Application_2 and so on. The first
                // missing number ends the scan, so with sections 1, 2 and 4 present, section 4 is
                // never read.
                for (i = 1; i <= ciMaxNumberOfApplications; ++i)
                {
                    string strCurrAppliSect;
                    strCurrAppliSect = cstrApplSection + System.Convert.ToString(i);
                    bool bIsExistFlag = IniFileService.IsSectionExist(strCurrAppliSect);
                    if (bIsExistFlag == true)
                    {
                        string strAppKey;
                        string strAgentCommand;
                        string strAppName;
                        string strInstallationlink;
                        uint iAgentCommandLen;

                        //Set .INI INI File to current section:
                        IniFileService.SetINIFileInfo(strTmpFilePath, strCurrAppliSect);

                        //Get Application Name:
                        if (IniFileService.GetINIFileString(cstrAppName, "", out strAppName) == 0)
                        {
                            DeleteFile(strTmpFilePath);
                            RecordErrorMessage("Improper configuration file No.1");                         
                            Environment.Exit(1);
                        }

                        //Get Application Key:
                        if (IniFileService.GetINIFileString(cstrAppKey, "", out strAppKey) == 0)
                        {
                            DeleteFile(strTmpFilePath);
                            RecordErrorMessage("Improper configuration file No.2");                      
                            Environment.Exit(1);
                        }

                        //Get Installation link:
                        if (IniFileService.GetINIFileString(cstrInstallationlink, "", out strInstallationlink) == 0)
                        {                         
                            RecordErrorMessage("Improper configuration file No.3");
                        }

                        //Get Agent command:
                        iAgentCommandLen = (uint)IniFileService.GetINIFileString(cstrAgentCommand, "", out strAgentCommand);
                        // A section with an empty or missing command does nothing further: no
                        // registry lookup, no launch and no version record.
                        if (iAgentCommandLen > 0)
                        {
                            //register info:
                            string strRegisterCmdLine;
                            string strRegisterExeFileName;
                            string strRegisterPath;
                            string strRegisterVersion;
                            string strRegisterErLicV;
                            string strRegisterWndTitle;
                            bool bIsRegisteredFlag;

                            strRegisterCmdLine = string.Empty;
                            strRegisterExeFileName = string.Empty;
                            strRegisterPath = string.Empty;
                            strRegisterVersion = string.Empty;
                            strRegisterErLicV = string.Empty;
                            strRegisterWndTitle = string.Empty;                          

                            bIsRegisteredFlag = false;
                            RegistryKey rkRoot = Registry.LocalMachine;
                            // Each application has its own subkey, named by the ApplicationKey
                            // from the section, under this fixed local-machine key. If either key
                            // is absent, every registry value keeps its empty default.
                            RegistryKey rkSub = rkRoot.OpenSubKey("SOFTWARE\\Dranolix\\LMAgentSoftware\\Applications");
                            if (rkSub != null)
                            {
                                RegistryKey rkApplication = rkSub.OpenSubKey(strAppKey);
                                if (rkApplication != null)
                                {
                                    // CommandLine defaults to empty, and ErLicV and WndTitle
                                    // default to "0". ExeName, Path and Version have no default,
                                    // so a missing value reads as null.
                                    strRegisterCmdLine = (string)rkApplication.GetValue(cstrCommandLine, "");
                                    strRegisterExeFileName = (string)rkApplication.GetValue(cstrExeName);
                                    strRegisterPath = (string)rkApplication.GetValue(cstrPath);
                                    strRegisterVersion = (string)rkApplication.GetValue(cstrVersion);
                                    strRegisterErLicV = (string)rkApplication.GetValue(cstrErLicV,"0");
                                    strRegisterWndTitle = (string)rkApplication.GetValue(cstrWndTitle, "0");                                  

                                    // The application counts as installed only when the executable
                                    // name, folder and version are all non-empty; the command line
                                    // may be empty.
                                    if (!string.IsNullOrEmpty(strRegisterExeFileName) &&
                                        !string.IsNullOrEmpty(strRegisterPath) &&
                                        !string.IsNullOrEmpty(strRegisterVersion))
                                    {
                                        bIsRegisteredFlag = true;
                                    }
                                }
                            }

                          
                            // The command is compared by exact, case-sensitive match. Activate and
                            // check-version are tested separately, so each section runs at most
                            // one of them.
                            if (strAgentCommand == cstrAppActivate)
                            {
                                if (bIsRegisteredFlag == false)
                                {
                                    const string cstrApplIsNotInstalled = "The required application - {0} - is not installed on your computer.\nThe appropriate software package should be installed.";
                                    string strMessage;
                                    strMessage = string.Format(cstrApplIsNotInstalled, strAppName);
                                    MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    Environment.Exit(1);
                                    continue;
                                }

                                if (IniFileService.GetINIFileString(cstrPublicInfo, "", out strPublicInfo) == 0)
                                {                                      
                                    RecordErrorMessage("Server time problem");
                                }
                                         
                                IniFileService.GetINIFileString(cstrLaunchParams, "", out strLaunchParams);

                                //Process activate application

                                string strApplicationPath;

                                // The executable path is built from the registered folder and file
                                // name; RunProcess later uses its folder as the working directory.
                                strApplicationPath = strRegisterPath + "\\" + strRegisterExeFileName;
                                int iParameterNumber = 0;

                                // Parameters are separated by single spaces. An empty LaunchParams
                                // gives one empty element, so "$1" is replaced by nothing. Two
                                // spaces in a row also yield an empty parameter in between.
                                string[] strLaunchParameterKeys = strLaunchParams.Split(' ');

                                string strProcessCmdLine = strRegisterCmdLine;

                                for (iParameterNumber = strLaunchParameterKeys.Length; iParameterNumber > 0; --iParameterNumber)
                                {
                                 
                                    string strVariableName = string.Format("${0}",iParameterNumber);
                                    // Plain text replacement means "$1" also matches the start of
                                    // "$10" and later ones, so the highest numbers are replaced
                                    // first and "$10" gets the tenth value.
                                    strProcessCmdLine = strProcessCmdLine.Replace(strVariableName, EscapeLaunchArgument(strLaunchParameterKeys[iParameterNumber - 1]));
                                }

                                string strPublicTimeInfo;
                                LMAFileCrypto.DecryptReturn PublicInfoDecryptResult;
                                // PublicInfo is itself encrypted, and is decrypted separately with
                                // the same routine and the same two fatal results as the whole
                                // file.
                                PublicInfoDecryptResult = LMAFileCrypto.Decrypt(strPublicInfo, out strPublicTimeInfo);
                                switch (PublicInfoDecryptResult)
                                {
                                    case LMAFileCrypto.DecryptReturn.InputStringLengthIsNotEven:
                                        RecordErrorMessage("Server time problem No.4");                                    
                                        Environment.Exit(1);
                                        return;

                                    case LMAFileCrypto.DecryptReturn.ImproperInputStringEncryption:
                                        RecordErrorMessage("Server time problem No.5");
                                        Environment.Exit(1);
                                        return;
                                }

                                if (String.IsNullOrEmpty(strPublicTimeInfo) == false)
                                {
                                    // Only the second comma-separated field is used. For example,
                                    // "abc,5000" sets FromServerTime to 5000; with an agent time
                                    // of 5100, ElapsedTime becomes 100.
                                    string[] strTimeInfoKeys = strPublicTimeInfo.Split(',');
                                    if (strTimeInfoKeys.Length < 2)
                                    {
                                        RecordErrorMessage("Server time problem No.1");
                                    } 
                                    else
                                    { 
                                            FromServerTime= Convert.ToDouble(strTimeInfoKeys[1]);        
                                            ElapsedTime = UnixTimeOnAgent - FromServerTime;            
                                    }
                                }

                                //Assume that the application has only one .exe file
                                string[] strExeFileKeys = strRegisterExeFileName.Split('.');
                                string strExeFileWithoutExtension;

                                strExeFileWithoutExtension = strExeFileKeys[0];
                                Process[] RunningProcesses = Process.GetProcessesByName(strExeFileWithoutExtension);
                                // A running instance with that name blocks the launch: the user is
                                // told, the message is logged and the process exits.
                                if (RunningProcesses.Length > 0)
                                {
                                    const string cstrApplIsActivated = "The required application - {0} - is already open. Please close the application before performing this action.";
                                    string strMessage;

                                    strMessage = string.Format(cstrApplIsActivated, strAppName);
                                    DeleteFile(strTmpFilePath);
                                    RecordErrorMessage(strMessage);                            
                                    MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    Environment.Exit(1);
                                }

                                // The window is inclusive, so a difference of exactly 180 or -180
                                // passes. Outside it, EncryptData is skipped, but the program is
                                // still started below.
                                if ((ElapsedTime > 180.0) || (ElapsedTime < -180.0))
                                {
                                    RecordErrorMessage("Server time problem No.2");
                                }
                                else
                                {
                                    strDirectoryPath = objCrypto.GetTrlAgentPath();
                                    objCrypto.CreateLMAgentDirectory(strDirectoryPath);
                                    // Runs only when the clocks agree within the window, and
                                    // passes the application key with the agent directory.
                                    objCrypto.EncryptData(strDirectoryPath, strAppKey);
                                }

                                int iErrorCode = 0;
                                // The start result is not checked; only the returned native code
                                // is. For a missing file, RunProcess has already shown its own
                                // warning, so the user sees that box and then this error before
                                // the exit.
                                RunProcess(strApplicationPath, strProcessCmdLine, ProcessWindowStyle.Normal,out iErrorCode);
                                if (iErrorCode == ERROR_FILE_NOT_FOUND)
                                {
                                    const string cstrApplIsNotInstalled = "The required application - {0} - is not installed on your computer.\nThe appropriate software package should be installed.";
                                    string strMessage;
                                    strMessage = string.Format(cstrApplIsNotInstalled, strAppName);
                                    MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                    Environment.Exit(1);
                                }
                            }
                        
                            if (strAgentCommand == cstrCheckVersion)
                            {
                                string strReqSoftVersion;
                                string strCurrentSoftVersion;
                                bool bCheckVersionStatus;

                                bCheckVersionFlag = true;
                                // A blank registered executable name forces the current version to
                                // empty, which GetCheckVersionStatus always reports as not up to
                                // date.
                                strCurrentSoftVersion = strRegisterVersion;
                                if (string.IsNullOrEmpty(strRegisterExeFileName))
                                {
                                    strCurrentSoftVersion = "";
                                }
                            
                                string strServerVersion;

                                IniFileService.GetINIFileString(cstrServerVersion, "", out strServerVersion);
                                strReqSoftVersion = strServerVersion;

                                bCheckVersionStatus = GetCheckVersionStatus(strReqSoftVersion, strCurrentSoftVersion);

                                // Results are stored by section number, so slot 0 belongs to
                                // Application_1.
                                CheckVersionInfoArray[i - 1].StrApplicationName = strAppName;
                                CheckVersionInfoArray[i - 1].StrCurrentVersion = strCurrentSoftVersion;
                                CheckVersionInfoArray[i - 1].StrRequiredVersion = strReqSoftVersion;                           
                                CheckVersionInfoArray[i - 1].BoolCheckVersionStatus = bCheckVersionStatus;
                                CheckVersionInfoArray[i - 1].StrDownloadLink = strInstallationlink;
                                

                            }                                        
                        }
                    }
                    else
                    {
                        DeleteFile(strTmpFilePath);
                        break;                      
                    }
                }

                // The dialog appears only if at least one section asked for a version check. It
                // runs after all sections are processed, and ShowDialog blocks until it is closed.
                if (bCheckVersionFlag)
                {
                    // When the loop breaks at a missing section k, i equals k, so the count is k -
                    // 1. When all 100 sections exist, i ends at 101 and the count is 100.
                    NumberApplications = i - 1;
                    
                    Form1 frm = new Form1();
                    frm.GetCheckVersionInfoArray(CheckVersionInfoArray, NumberApplications);
                    frm.ShowDialog();  
                }

                // File.Delete does not throw when the file is already gone, so this second delete
                // after a loop break is harmless.
                DeleteFile(strTmpFilePath);
            }
        }

        /// <summary>
        /// Returns Process.Start's result on success. On any exception it logs the error, shows a
        /// box and returns false. iErrorCode is non-zero only for a Win32Exception, and stays 0 for
        /// other exceptions.
        /// </summary>
        public static bool RunProcess(string strName, string strCmdLine, ProcessWindowStyle winStyle,out int iErrorCode)
        {
            iErrorCode = 0;
            Process proc = new Process();
            try
            {
                proc.StartInfo.FileName = strName;
                proc.StartInfo.Arguments = strCmdLine;
                proc.StartInfo.WindowStyle = winStyle;
                // The child process runs from the executable's own folder rather than the agent's
                // current directory.
                proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(strName);
                return proc.Start();

            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                string strMessage;
                iErrorCode = ex.NativeErrorCode;

                if (ex.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                {
                    strMessage = ex.Message + ": " + strName;
                    RecordErrorMessage(strMessage);
                    MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (ex.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    strMessage = ex.Message + " You do not have permission to open file: " + strName;
                    RecordErrorMessage(strMessage);
                    MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }            
                strMessage = ex.Message;
                RecordErrorMessage(strMessage);
                MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                string strMessage;
                strMessage = ex.Message;
                RecordErrorMessage(strMessage);
                MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Disposing the Process object only releases this component's resources; the
                // started program keeps running.
                proc.Dispose();
            }
        }

        /// <summary>
        /// For example, required "2.10" against current "2.9": the first parts are both 2, then 9
        /// differs from 10, so the result is 9 &gt; 10, false. Required "1.2" against current
        /// "1.2.0" is true, because the missing third part counts as 0. A part that is not a number
        /// also parses as 0.
        /// </summary>
        private static bool GetCheckVersionStatus(string strRequiredSoftVersion,
                                 string strCurrentSoftVersion)
        {
            // Up to date when the installed version is at least the required one, compared part
            // by part as numbers between the dots; a missing part counts as 0. No installed
            // version is not up to date.
            if (string.IsNullOrEmpty(strCurrentSoftVersion))
            {
                return false;
            }
            string[] strRequiredParts = strRequiredSoftVersion.Split('.');
            string[] strCurrentParts = strCurrentSoftVersion.Split('.');
            for (int i = 0; i < Math.Max(strRequiredParts.Length, strCurrentParts.Length); ++i)
            {
                int iRequiredPart = 0;
                int iCurrentPart = 0;
                if (i < strRequiredParts.Length)
                {
                    int.TryParse(strRequiredParts[i], out iRequiredPart);
                }
                if (i < strCurrentParts.Length)
                {
                    int.TryParse(strCurrentParts[i], out iCurrentPart);
                }
                if (iCurrentPart != iRequiredPart)
                {
                    return iCurrentPart > iRequiredPart;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes every whitespace and control character, so each value stays a single argument
        /// token. Backslashes are held back until the next character: before a quote they are
        /// doubled plus one, so a\"b becomes a\\\"b. Before anything else they are kept as they
        /// are, and backslashes at the end are appended unchanged.
        /// </summary>
        private static string EscapeLaunchArgument(string strValue)
        {
            StringBuilder sb = new StringBuilder();
            int iBackslashes = 0;
            foreach (char c in strValue)
            {
                if (char.IsWhiteSpace(c) || char.IsControl(c))
                {
                    continue;
                }
                if (c == '\\')
                {
                    iBackslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // The doubled backslashes keep their literal count, and the extra one escapes
                    // the quote itself.
                    sb.Append('\\', iBackslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', iBackslashes);
                }
                sb.Append(c);
                iBackslashes = 0;
            }
            sb.Append('\\', iBackslashes);
            return sb.ToString();
        }

        /// <summary>
        /// Appends one line to a log file in a fixed subfolder of the user's Documents folder,
        /// creating the folder if needed. Creating the folder is outside the try block, so a
        /// failure there is not caught.
        /// </summary>
        public static void RecordErrorMessage(string strErrMessage)
        {
            string strPath;
            strPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string strLMAgentDirPath = strPath + "\\" + "Dranolix" + "\\" + "LMAgent";
            if (! System.IO.Directory.Exists(strLMAgentDirPath))
            {
                System.IO.Directory.CreateDirectory(strLMAgentDirPath);
            }
            string strLogFilePath = strLMAgentDirPath + "\\" + "ErrLog.txt";
            try
            {
                // The first call in a process deletes the old log and opens a writer that stays
                // open in the static field, so the log holds only the current run's messages.
                // FileShare.Read lets other programs read it while it is open.
                if (sw == null)
                {
                    File.Delete(strLogFilePath);
                    sw = new System.IO.StreamWriter(new System.IO.FileStream(strLogFilePath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read));
                }
                sw.WriteLine(strErrMessage);
                // Flushing after each line keeps the file current, even when Environment.Exit
                // follows right away.
                sw.Flush();
            }
            catch (Exception)
            {
                // A log that cannot be written is ignored.
            } 
        }

        /// <summary>
        /// With no link, the user is asked to insert a disc and nothing is run. Otherwise the link
        /// is started, maximized and with no arguments, only when the user clicks OK. The error
        /// code from RunProcess is not used.
        /// </summary>
        public static void RunInstall(string strApplName, string strInstallLink)
        {
            const string cstrInsertCD = "Please insert the appropriate LearnMate Content disk into the DVD/CD drive to install ";
            const string cstrTheRequiredApplication = "The required application - ";
            const string cstrIsNotInstalled = " - isn't installed on your computer.\nThe appropriate software package should be downloaded and installed. Click OK to continue.";

            int iErrorCode=0;

            if (string.IsNullOrEmpty(strInstallLink))
            {
                MessageBox.Show(cstrInsertCD + strApplName + ".", cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DialogResult ret;
            ret = MessageBox.Show(cstrTheRequiredApplication + strApplName + cstrIsNotInstalled, cstrLearnMateAgent, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

            if (ret == DialogResult.OK)
            {
                RunProcess(strInstallLink,"" , ProcessWindowStyle.Maximized,out iErrorCode);
            }
        }

        /// <summary>
        /// Only shows an information box with the application name; it does not log and does not
        /// exit.
        /// </summary>
        public static void UnableRunApplication(string strApplName)
        {
            const string cstrUnableRunApplication = "Unable to run application - {0} -";

            string strMessage;

         
            strMessage = string.Format(cstrUnableRunApplication, strApplName);
            MessageBox.Show(strMessage, cstrLearnMateAgent, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void DeleteFile(string strFilePath)
        {
            File.Delete(strFilePath);
        }

        #endregion Static Methods
        #region Static fields
        static int iNumberApplications = 0;
        static double dElapsedTime = -1000;
        static double dFromServerTime = -1;
        /// <summary>
        /// Opened lazily by RecordErrorMessage and never closed here; null means no message has
        /// been logged yet in this process.
        /// </summary>
        static StreamWriter sw = null;
        static double unixTimeOnAgent = 0;
        #endregion Static fields
    }
}
