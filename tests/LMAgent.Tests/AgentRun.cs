using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace LMAgent.Tests
{
    /// <summary>
    /// Runs the built LMAgent.exe as a user does, under mono, on the given launch file text, with
    /// its own home folder and the test run's file registry.
    /// </summary>
    static class AgentRun
    {
        static readonly string strRegistryPath = Path.Combine(Path.GetTempPath(), "lmagent-tests-" + Guid.NewGuid());

        static AgentRun()
        {
            // Set before this process first opens the registry, so RegisterStandInApplication writes where the agent reads.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", strRegistryPath);
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(strRegistryPath, Guid.NewGuid().ToString())).FullName;
        }

        /// <summary>
        /// Registers the stand-in learning application, copied into its own folder, and returns
        /// that folder, where it writes args.txt.
        /// </summary>
        public static string RegisterStandInApplication(string strAppKey, string strCommandLine)
        {
            string strAppFolder = NewFolder();
            string strStub = Path.Combine(FindRoot(), "stubs", "learnapp.sh");
            File.WriteAllText(Path.Combine(strAppFolder, "learnapp.sh"), File.ReadAllText(strStub));
            Process.Start("chmod", "+x \"" + Path.Combine(strAppFolder, "learnapp.sh") + "\"").WaitForExit();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dranolix\\LMAgentSoftware\\Applications\\" + strAppKey))
            {
                key.SetValue("ExeName", "learnapp.sh");
                key.SetValue("Path", strAppFolder);
                key.SetValue("Version", "1.0");
                key.SetValue("CommandLine", strCommandLine);
                key.Flush();
            }
            return strAppFolder;
        }

        /// <summary>
        /// Starts the agent on the given file text and waits for it to end; returns its exit code
        /// and its folder (HOME/Dranolix/LMAgent).
        /// </summary>
        public static int Run(string strLaunchFileText, out string strAgentFolder)
        {
            string strHome = NewFolder();
            string strLaunchFile = Path.Combine(strHome, "launch.lma");
            File.WriteAllText(strLaunchFile, strLaunchFileText + "\n");

            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(Form1).Assembly.Location + "\" \"" + strLaunchFile + "\"");
            info.UseShellExecute = false;
            info.EnvironmentVariables["HOME"] = strHome;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = strRegistryPath;
            strAgentFolder = Path.Combine(strHome, "Dranolix", "LMAgent");
            using (Process agent = Process.Start(info))
            {
                if (!agent.WaitForExit(30000))
                {
                    // A message box waits for a click that never comes.
                    agent.Kill();
                    Assert.True(false, "the agent did not end: " + ReadErrLog(strAgentFolder));
                }
                return agent.ExitCode;
            }
        }

        public static string ReadErrLog(string strAgentFolder)
        {
            string strLog = Path.Combine(strAgentFolder, "ErrLog.txt");
            return File.Exists(strLog) ? File.ReadAllText(strLog) : "";
        }

        /// <summary>
        /// The lines the stand-in application received; it runs on after the agent ends.
        /// </summary>
        public static string[] WaitForArguments(string strAppFolder)
        {
            string strArgs = Path.Combine(strAppFolder, "args.txt");
            for (int i = 0; i < 100 && !File.Exists(strArgs); ++i)
            {
                System.Threading.Thread.Sleep(100);
            }
            System.Threading.Thread.Sleep(200);
            return File.ReadAllLines(strArgs);
        }

        static string FindRoot()
        {
            string strDir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(strDir, "stubs")))
            {
                strDir = Path.GetDirectoryName(strDir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return strDir;
        }
    }
}
