/*
 * Runs the setup example against a cleared TEMPLATE folder and checks what ScanInstaller does to
 * LAYOUTS/1033/OWS.JS. Install writes the trial file, makes a backup folder and appends one script
 * block, and a rerun adds no second block. Uninstall with the saved state, or Rollback, removes
 * the block. Uninstall with no state leaves it.
 */
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Threading;
using Installer;
using Xunit;

namespace Tests
{
    public class InstallerTests
    {
        const string Start = "LORLEVO - Scan: Start";
        static readonly string OwsJs = SharePointRoot.Layouts + "\\1033\\OWS.JS";
        /// <summary>
        /// Original is the OWS.JS shipped in the setup's own TEMPLATE tree, so it holds the text
        /// from before any install.
        /// </summary>
        static readonly string Original = File.ReadAllText(Path.Combine(SharePointRoot.Here, "TEMPLATE/LAYOUTS/1033/OWS.JS"));

        static int Blocks()
        {
            string text = File.ReadAllText(OwsJs);
            // Counts the start markers from how much the text shrinks when they are removed. Start
            // is 21 characters long, so text that becomes 42 characters shorter holds two blocks.
            return (text.Length - text.Replace(Start, "").Length) / Start.Length;
        }

        static ScanInstaller NewInstaller()
        {
            return new ScanInstaller { Context = new InstallContext(null, new string[0]) };
        }

        [Fact]
        public void InstallWritesTrialFileBacksUpAndAppendsOneBlockEvenWhenRerun()
        {
            SharePointRoot.Clear();
            Assert.Equal(0, SharePointRoot.Setup("install"));

            Assert.Equal("lorlevo", File.ReadAllText(SharePointRoot.Template + "\\IMAGES\\WPDS16.gif"));
            // Single throws unless exactly one backup folder exists, which is why this check comes
            // before the rerun.
            string backup = Directory.GetDirectories(SharePointRoot.Template, "LORLEVO-Scan_Backup *").Single();
            Assert.Equal(Original, File.ReadAllText(backup + "/1033/OWS.JS"));
            Assert.True(File.Exists(backup + "/1033/ie55up.js"));
            string block = File.ReadAllText(SharePointRoot.Layouts + "\\LorleVo.Scan\\OWS.JS.txt");
            Assert.EndsWith(block, File.ReadAllText(OwsJs));
            Assert.Equal(1, Blocks());

            // The backup folder is named to the second.
            Thread.Sleep(1100);
            Assert.Equal(0, SharePointRoot.Setup("install"));
            Assert.EndsWith(block, File.ReadAllText(OwsJs));
            Assert.Equal(1, Blocks());
        }

        [Fact]
        public void UninstallWithSavedStateRemovesTheBlockAndKeepsTheRest()
        {
            SharePointRoot.Clear();
            Assert.Equal(0, SharePointRoot.Setup("install"));
            Assert.Equal(0, SharePointRoot.Setup("uninstall"));

            Assert.Equal(0, Blocks());
            Assert.StartsWith(Original, File.ReadAllText(OwsJs));
            Assert.DoesNotContain("Scan_JS.aspx", File.ReadAllText(OwsJs));
        }

        [Fact]
        public void RollbackRemovesTheBlockAndUninstallWithoutSavedStateLeavesIt()
        {
            SharePointRoot.Clear();
            Assert.Equal(0, SharePointRoot.Setup("install"));

            // Uninstall with a null state must leave the block in place, while Rollback with an
            // empty state still removes it.
            NewInstaller().Uninstall(null);
            Assert.Equal(1, Blocks());

            NewInstaller().Rollback(new Hashtable());
            Assert.Equal(0, Blocks());
        }
    }
}
