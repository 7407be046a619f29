// STAND-IN, not part of the agent. It plays two outside parties that the agent only meets:
//   make PLAIN.ini OUT.lma
//       the server that hands out launch files: each PublicInfo value becomes the encryption of
//       that value, a comma and the server's current Unix time; then the whole text is encrypted.
//   register KEY EXE PATH VERSION "COMMANDLINE"
//       the installer of a learning application: writes ExeName, Path, Version and CommandLine
//       under the Applications key in HKLM that the agent opens (under Mono, the file registry
//       that MONO_REGISTRY_PATH chooses).
// The cipher is the agent's own, LMAgent.LMAFileCrypto.
using System;
using System.IO;
using System.Text.RegularExpressions;
using LMAgent;
using Microsoft.Win32;

namespace LMAStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "make")
            {
                long lServerTime = new Crypto().DateTimeToUNIXTime(DateTime.Now);
                string strPlain = Regex.Replace(File.ReadAllText(args[1]), @"^([ \t]*PublicInfo[ \t]*=)(.*?)[ \t]*$",
                    m => m.Groups[1].Value + LMAFileCrypto.Encrypt(m.Groups[2].Value.Trim() + "," + lServerTime),
                    RegexOptions.Multiline | RegexOptions.IgnoreCase);
                File.WriteAllText(args[2], LMAFileCrypto.Encrypt(strPlain));
                return 0;
            }
            if (args.Length == 6 && args[0] == "register")
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dranolix\\LMAgentSoftware\\Applications\\" + args[1]))
                {
                    key.SetValue("ExeName", args[2]);
                    key.SetValue("Path", args[3]);
                    key.SetValue("Version", args[4]);
                    key.SetValue("CommandLine", args[5]);
                }
                return 0;
            }
            Console.Error.WriteLine("usage: LMAStub.exe make PLAIN.ini OUT.lma\n       LMAStub.exe register KEY EXE PATH VERSION \"COMMANDLINE\"");
            return 2;
        }
    }
}
