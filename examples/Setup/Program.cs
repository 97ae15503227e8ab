// The setup's part around ScanInstaller (Mono's installutil never calls Install):
//   Setup install    lays the SharePoint TEMPLATE stand-in when it is not there, copies the files
//                    the setup ships into LAYOUTS, then runs Install and Commit (Rollback on failure);
//   Setup uninstall  runs Uninstall with the state saved by the install.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Installer;
using LorleVo.Utilities.IO;

static class Program
{
    static readonly string[] WebAssemblies = { "LorleVo.SharePoint.DocumentScan.dll", "LorleVo.SharePoint.DocumentScan.Constants.dll", "LorleVo.Utilities.dll", "Microsoft.SharePoint.dll" };

    static int Main(string[] args)
    {
        string here = AppDomain.CurrentDomain.BaseDirectory;
        string stateFile = Path.Combine(here, "Setup.InstallState");
        // The path is built with backslashes and matches SharePointRoot.Template in the tests, so
        // the setup and the tests use the same TEMPLATE folder.
        string template = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE";
        ScanInstaller installer = new ScanInstaller();
        // The installer gets a context with no log file and no arguments before any of its methods
        // runs.
        installer.Context = new InstallContext(null, new string[0]);
        BinaryFormatter formatter = new BinaryFormatter();

        if (args.Length > 0 && args[0] == "uninstall")
        {
            // savedState stays null when no state file exists. Uninstall still runs with that
            // null, and the message then reports that nothing was saved.
            IDictionary savedState = null;
            if (File.Exists(stateFile))
                using (FileStream stream = File.OpenRead(stateFile))
                    savedState = (IDictionary)formatter.Deserialize(stream);
            installer.Uninstall(savedState);
            File.Delete(stateFile);
            Console.WriteLine(savedState == null ? "Nothing to uninstall: no saved state." : "Uninstalled.");
            return 0;
        }

        IOFolder folder = new IOFolder();
        // The shipped TEMPLATE tree is copied only when no TEMPLATE folder exists yet. The
        // LorleVo.Scan pages and the assemblies are copied on every run.
        if (!Directory.Exists(template))
            folder.CopyFolder(Path.Combine(here, "TEMPLATE"), template, false);
        folder.CopyFolder(Path.Combine(here, "LorleVo.Scan"), template + "\\LAYOUTS\\LorleVo.Scan", true);
        folder.CreateFolder(template + "\\LAYOUTS\\bin");
        foreach (string assembly in WebAssemblies)
            File.Copy(Path.Combine(here, assembly), template + "\\LAYOUTS\\bin\\" + assembly, true);

        // The state is written to disk only after both Install and Commit succeed, so a failed
        // install writes no state file.
        Hashtable state = new Hashtable();
        try
        {
            installer.Install(state);
            installer.Commit(state);
        }
        catch (Exception ex)
        {
            // Rollback gets the same state that Install filled, and exit code 1 reports the
            // failure to the caller.
            installer.Rollback(state);
            Console.Error.WriteLine("Install failed and was rolled back: " + ex.Message);
            return 1;
        }
        using (FileStream stream = File.Create(stateFile))
            formatter.Serialize(stream, state);
        Console.WriteLine("Installed into " + template);
        return 0;
    }
}
