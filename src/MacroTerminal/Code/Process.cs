using System.Linq;

namespace MacroTerminal.Code
{
    /// <summary>
    /// A process running on this machine.
    /// </summary>
    public class Process
    {
        public string ProcessName { get; set; }

        public static Process[] GetProcesses()
        {
            return System.Diagnostics.Process.GetProcesses().Select(p => new Process { ProcessName = p.ProcessName }).ToArray();
        }
    }
}
