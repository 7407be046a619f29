/*
 * Checks that an unreadable launch file ends the agent with exit code 1 and exactly one logged
 * message. Also checks that IniFileService finds sections and keys without regard to case, trims
 * values and falls back to defaults.
 */
using System.IO;
using Xunit;

namespace LMAgent.Tests
{
    public class LaunchFileTests
    {
        [Fact]
        public void UnreadableLaunchFilesAreLoggedAndEndTheAgent()
        {
            // Run adds a final newline, which Decrypt trims, so "ABC" still reaches the odd-length
            // check.
            string[,] cases =
            {
                { "ABC", "Server time problem No.4" },                                  // odd length
                { "ZZ00", "Server time problem No.5" },                                 // not hex
                { "00112233445566778899AABBCCDDEEFF", "Server time problem No.5" },     // the cipher rejects it
                { LMAFileCrypto.Encrypt("[Other]\nKey=1\n"), "Improper configuration file No.4" }, // decrypts, no [General]
            };
            for (int i = 0; i < cases.GetLength(0); ++i)
            {
                string strAgentFolder;
                Assert.Equal(1, AgentRun.Run(cases[i, 0], out strAgentFolder));
                Assert.Equal(cases[i, 1], AgentRun.ReadErrLog(strAgentFolder).Trim());
                // No Tmp.tmp may remain in the agent folder after a failed read.
                Assert.False(File.Exists(Path.Combine(strAgentFolder, "Tmp.tmp")));
            }
        }

        [Fact]
        public void IniFileServiceReadsAsWindowsProfileFunctionsDo()
        {
            string strIniFile = Path.Combine(AgentRun.NewFolder(), "Tmp.tmp");
            File.WriteAllText(strIniFile, "[general]\n  LMAFileVersion =  1.0  \nLMAFileVersion=2.0\n[APPLICATION_1]\nApplicationKey=Key1\n");

            Assert.True(IniFileService.SetINIFileInfo(strIniFile, "General"));
            string strValue;
            // The lookup ignores case and the padded " 1.0 " comes back trimmed, length 3; the
            // later LMAFileVersion=2.0 is ignored because the first key wins.
            Assert.Equal(3, IniFileService.GetINIFileString("lmafileversion", "", out strValue));
            Assert.Equal("1.0", strValue);
            // ApplicationKey sits in another section, so the default comes back with its length,
            // 7.
            Assert.Equal(7, IniFileService.GetINIFileString("ApplicationKey", "default", out strValue));
            Assert.Equal("default", strValue);

            Assert.True(IniFileService.IsSectionExist("Application_1"));
            Assert.False(IniFileService.IsSectionExist("Application_2"));
            Assert.False(IniFileService.SetINIFileInfo(strIniFile, "Application_2"));
            // The remembered section is now the missing Application_2, so the empty default gives
            // 0.
            Assert.Equal(0, IniFileService.GetINIFileString("ApplicationKey", "", out strValue));
        }
    }
}
