using System.IO;
using System.Linq;

namespace MacroTerminal.Code
{
    /// <summary>
    /// A process running on this machine, named as on the device by the program file it runs:
    /// under Mono a process whose command line starts with mono is named by the .exe it runs.
    /// A process that has ended before it is read is not listed.
    /// </summary>
    public class Process
    {
        public string ProcessName { get; set; }

        public static Process[] GetProcesses()
        {
            return System.Diagnostics.Process.GetProcesses().Select(p => new Process { ProcessName = Nazwa(p) }).Where(p => p.ProcessName != null).ToArray();
        }

        private static string Nazwa(System.Diagnostics.Process p)
        {
            try
            {
                string[] args = File.ReadAllText(string.Format("/proc/{0}/cmdline", p.Id)).Split('\0');
                string exe = args.Skip(1).FirstOrDefault(a => a.EndsWith(".exe"));
                return Path.GetFileName(args[0]).StartsWith("mono") && exe != null ? Path.GetFileName(exe) : p.ProcessName;
            }
            catch (IOException)
            {
                return null;
            }
            catch (System.InvalidOperationException)
            {
                return null;
            }
        }
    }
}
