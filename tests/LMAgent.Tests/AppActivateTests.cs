/*
 * Runs the agent end to end on launch files with one APPACTIVATE application and checks what the
 * registered application received, whether the key file was written and what was logged.
 * LaunchFile builds the plain INI text, sets PublicInfo to the encryption of "public," plus a
 * server time, and then encrypts the whole text. Now gives the Unix seconds that this time is set
 * from and compared against.
 */
using System;
using System.IO;
using Xunit;

namespace LMAgent.Tests
{
    public class AppActivateTests
    {
        static string LaunchFile(string strAppKey, string strLaunchParams, double dServerTime, string strMoreSections = "")
        {
            return LMAFileCrypto.Encrypt("[General]\nLMAFileVersion=1.0\n" +
                "[Application_1]\nApplicationName=Lesson\nApplicationKey=" + strAppKey + "\nInstallationLink=setup.exe\n" +
                "AgentCommand=APPACTIVATE\nLaunchParams=" + strLaunchParams + "\nPublicInfo=" + LMAFileCrypto.Encrypt("public," + dServerTime) + "\n" + strMoreSections);
        }

        /// <summary>
        /// Whole Unix seconds as a double, the same form that the key file's time is parsed back
        /// into at the range check.
        /// </summary>
        static double Now()
        {
            return Math.Floor((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
        }

        [Fact]
        public void StartsTheRegisteredApplicationWithItsParametersAndWritesTheKeyFile()
        {
            string strAppFolder = AgentRun.RegisterStandInApplication("JobLesson", "-a $1 -b $2 -c $3");
            // Application_2 is missing, so the unregistered Application_3 is never read; were it
            // read, its "not installed" message would keep the agent from ending.
            string strAgentFolder;
            int iExitCode = AgentRun.Run(LaunchFile("JobLesson", "one two three", Now(),
                "[Application_3]\nApplicationName=Other\nApplicationKey=NotRegistered\nAgentCommand=APPACTIVATE\n"), out strAgentFolder);

            Assert.Equal(0, iExitCode);
            // Each $n in "-a $1 -b $2 -c $3" takes the nth space-separated word of the launch
            // parameters.
            Assert.Equal(new[] { "-a", "one", "-b", "two", "-c", "three" }, AgentRun.WaitForArguments(strAppFolder));
            string strKey;
            Assert.Equal(LMAFileCrypto.DecryptReturn.Success, LMAFileCrypto.Decrypt(File.ReadAllText(Path.Combine(strAgentFolder, "JobLesson.key")), out strKey));
            string[] strKeyParts = strKey.Split(',');
            Assert.Equal("JobLesson", strKeyParts[0]);
            // The key file carries the agent's own clock, so its time must lie between 0 and 60
            // seconds before now.
            Assert.InRange(Now() - Convert.ToDouble(strKeyParts[1]), 0, 60);
            Assert.False(File.Exists(Path.Combine(strAgentFolder, "Tmp.tmp")));
        }

        [Fact]
        public void StaleServerTimeStartsTheApplicationWithoutKeyFile()
        {
            string strAppFolder = AgentRun.RegisterStandInApplication("StaleLesson", "$1");
            string strAgentFolder;
            // A server time an hour old still starts the application, but it writes no key file
            // and logs the problem.
            Assert.Equal(0, AgentRun.Run(LaunchFile("StaleLesson", "one", Now() - 3600), out strAgentFolder));

            Assert.Equal(new[] { "one" }, AgentRun.WaitForArguments(strAppFolder));
            Assert.False(File.Exists(Path.Combine(strAgentFolder, "StaleLesson.key")));
            Assert.Contains("Server time problem No.2", AgentRun.ReadErrLog(strAgentFolder));
        }

        [Fact]
        public void PlaceholdersFromTenOnGetTheirOwnValues()
        {
            string strAppFolder = AgentRun.RegisterStandInApplication("ElevenLesson", "$1 $10 $11 $2");
            string strAgentFolder;
            Assert.Equal(0, AgentRun.Run(LaunchFile("ElevenLesson", "a b c d e f g h i j k", Now()), out strAgentFolder));

            // $10 and $11 take the tenth and eleventh words, j and k, rather than $1 followed by 0
            // or 1.
            Assert.Equal(new[] { "a", "j", "k", "b" }, AgentRun.WaitForArguments(strAppFolder));
        }
    }
}
