using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The tests share the SharePoint folder, the scan folder and the host: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The SharePoint TEMPLATE folder that the installer and the pages use, and the setup example over it.</summary>
    static class SharePointRoot
    {
        public static readonly string Template = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE";
        public static readonly string Layouts = Template + "\\LAYOUTS";
        public static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Removes the TEMPLATE folder, so that the next install lays the stand-in anew.</summary>
        public static void Clear()
        {
            if (Directory.Exists(Template))
                Directory.Delete(Template, true);
        }

        /// <summary>Runs the setup example the README's way and returns its exit code.</summary>
        public static int Setup(string command)
        {
            return Run("mono", "\"" + Path.Combine(Here, "Setup.exe") + "\" " + command);
        }

        public static int Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>The folder that holds the solution.</summary>
        public static string Repository()
        {
            string folder = Here;
            while (!File.Exists(Path.Combine(folder, "LorleVoScan.slnx")))
                folder = Path.GetDirectoryName(folder.TrimEnd('/'));
            return folder;
        }
    }
}
