/*
 * Exercises the utilities library. It covers the About form and its trial line, and trial and
 * register files over TestConstants. It also covers marker-based text removal and insertion in
 * files, folder copy, search and backup, the instruction-file editor with its undo, and the
 * resource reader. Each test instance works in its own GUID-named temporary folder, and Write
 * makes any sub folder that a relative name needs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LorleVo.Utilities;
using LorleVo.Utilities.About;
using LorleVo.Utilities.Install;
using LorleVo.Utilities.IO;
using LorleVo.Utilities.Resources;
using Xunit;

namespace Tests
{
    public class UtilitiesTests
    {
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "lorlevo-files-" + Guid.NewGuid().ToString("N"));

        public UtilitiesTests()
        {
            Directory.CreateDirectory(_Folder);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(_Folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Checks the labels by control name, clicks OK and expects the form to be hidden. It
        /// returns the trial line and passes the window title out through title.
        /// </summary>
        static string ShowAbout(TestConstants constants, out string title)
        {
            using (AboutForm form = new AboutForm(constants))
            {
                form.Show();
                title = form.Text;
                Assert.Equal("Test Product", form.Controls["_ProductNameLabel"].Text);
                Assert.Equal("Version:  9.8.7   May 1, 2020", form.Controls["labelVersion"].Text);
                string trialLine = form.Controls["_TrialVersionText"].Text;
                ((Button)form.Controls["btnOk"]).PerformClick();
                Assert.False(form.Visible);
                return trialLine;
            }
        }

        [Fact]
        public void AboutShowsTheProductAndTheTrialLineForARunningAndAnExpiredTrial()
        {
            TestConstants constants = new TestConstants();
            new Trial(constants).CreateTrialFile();
            // TestConstants has 10 trial days, so a trial file made today expires ten days on,
            // written in the MMMM dd, yyyy pattern.
            string expiry = DateTime.Today.AddDays(10).ToString("MMMM dd, yyyy");

            string title;
            Assert.Equal("This is an evaluation version. It is about to expire on " + expiry + ".", ShowAbout(constants, out title));
            Assert.Equal("About Test Product", title);

            // An age of 11 days passes the 10 trial days, so the line switches to the expired
            // wording.
            constants.AgeTrialFile(11);
            Assert.StartsWith("This is an evaluation version. It expired on ", ShowAbout(constants, out title));
        }

        [Fact]
        public void TrialRunsForItsDaysKeepsItsDateForTheSameTextAndEndsOnlyUnregistered()
        {
            TestConstants constants = new TestConstants();
            Trial trial = new Trial(constants);
            // With no trial file yet, the product already counts as expired.
            Assert.True(constants.IsProductExpired);

            trial.CreateTrialFile("lorlevo");
            Assert.Equal(DateTime.Today, constants.InstallDate.Date);
            Assert.Equal(DateTime.Today.AddDays(10), constants.ExpiredDate.Date);
            Assert.False(constants.IsProductExpired);

            constants.AgeTrialFile(11);
            // Called again with " LORLEVO " after "lorlevo", CreateTrialFile keeps the aged
            // install date of 11 days back, so the running trial is not restarted.
            trial.CreateTrialFile(" LORLEVO ");
            Assert.Equal(DateTime.Today.AddDays(-11), constants.InstallDate.Date);
            Assert.True(constants.IsProductExpired);

            // A register file makes the product count as not expired even though its trial has run
            // out.
            trial.CreateRegisterFile();
            Assert.True(constants.IsProductRegistred);
            Assert.False(constants.IsProductExpired);
        }

        [Fact]
        public void RemovingBetweenMarkersTakesTheMarkersAndNeedsTheEndMarker()
        {
            string both = Write("a/OWS.JS", "keep;\n// Start\nblock\n// End\nrest;");
            string noEnd = Write("b/OWS.JS", "keep;\n// Start\nblock\n");

            // The text from Start through End is removed, both markers included but not the //
            // before Start, which leaves "keep;\n// \nrest;". b/OWS.JS has no End marker, so it
            // stays unchanged.
            new FileHelper().RemoveTextFromFiles(_Folder, "OWS.JS", "Start", "End");

            Assert.Equal("keep;\n// \nrest;", File.ReadAllText(both));
            Assert.Equal("keep;\n// Start\nblock\n", File.ReadAllText(noEnd));
        }

        [Fact]
        public void InsertingBeforeOrAfterATextAndRemovingASourceFilesText()
        {
            string file = Write("page.js", "one two");
            string other = Write("other.js", "zero");
            string source = Write("source.txt", "[x]");
            FileHelper helper = new FileHelper();

            helper.InsertTextToFile(new[] { file, other }, source, "two", true);
            Assert.Equal("one [x]two", File.ReadAllText(file));
            // true inserted the source before "two", and false now inserts it after "one", giving
            // "one[x] [x]two". other.js holds neither text and stays "zero".
            helper.InsertTextToFile(new[] { file, other }, source, "one", false);
            Assert.Equal("one[x] [x]two", File.ReadAllText(file));
            Assert.Equal("zero", File.ReadAllText(other));
            // Only the first [x], the one right after "one", is taken out.
            helper.RemoveTextFromFiles(new[] { file }, source);
            Assert.Equal("one [x]two", File.ReadAllText(file));
        }

        [Fact]
        public void FoldersAreCopiedAndSearchedWithTheirSubFoldersAndBackedUpKeepingThem()
        {
            string source = Path.Combine(_Folder, "source");
            Write("source/top.js", "top");
            Write("source/1033/deep/OWS.JS", "deep");
            IOFolder folder = new IOFolder();

            folder.CopyFolder(source, Path.Combine(_Folder, "copy"), true);
            Assert.Equal("deep", File.ReadAllText(Path.Combine(_Folder, "copy/1033/deep/OWS.JS")));
            // OWS.JS lies two levels down, so LookForFiles finds it only when its last argument is
            // true.
            Assert.Single(folder.LookForFiles(Path.Combine(_Folder, "copy"), "OWS.JS", true));
            Assert.Empty(folder.LookForFiles(Path.Combine(_Folder, "copy"), "OWS.JS", false));

            BackupHelper backup = new BackupHelper();
            // BackupFiles keeps each file's path relative to the source under the backup root. A
            // trailing slash on the source still puts top.js straight under the root.
            string root = backup.CreateBackupFolder(_Folder, "Test");
            backup.BackupFiles(source, "OWS.JS");
            Assert.Equal("deep", File.ReadAllText(Path.Combine(root, "1033/deep/OWS.JS")));
            backup.BackupFiles(source + "/", "top.js");
            Assert.Equal("top", File.ReadAllText(Path.Combine(root, "top.js")));
        }

        [Fact]
        public void EditFilesAndUndoEditFilesGiveBackEachFile()
        {
            const string original = "<head><title>old</title></head>";
            string instructions = Path.Combine(_Folder, "edits");
            string[][] edits =
            {
                new[] { "insertbefore", "[destinationtext start]</head>[destinationtext end]", "<script/>" },
                new[] { "insertafter", "[destinationtext start]<head>[destinationtext end]", "<meta/>" },
                new[] { "replacebeetwin", "[beginafter start]<title>[beginafter end][endbefore start]<[endbefore end]", "new" },
                new[] { "replacetext", "[destinationtext start]head>[destinationtext end]", "HEAD>" },
            };
            foreach (string[] edit in edits)
            {
                string target = Write("pages/" + edit[0] + ".htm", original);
                Write("edits/" + edit[0] + ".txt", "[destinationpath start][CommonFiles]" + target.Replace('/', '\\') + "[destinationpath end]\n"
                    + "[type start]" + edit[0] + "[type end]\n" + edit[1] + "\n[sourcetext start]" + edit[2] + "[sourcetext end]\n");
            }

            new InstallerFileEditor().EditFiles(instructions);
            Assert.Equal("<head><title>old</title><script/></head>", File.ReadAllText(Path.Combine(_Folder, "pages/insertbefore.htm")));
            Assert.Equal("<head><meta/><title>old</title></head>", File.ReadAllText(Path.Combine(_Folder, "pages/insertafter.htm")));
            // replacebeetwin replaces what lies between <title> and the next <. replacetext
            // changes both head> texts, in the opening tag and in the closing tag.
            Assert.Equal("<head><title>new</title></head>", File.ReadAllText(Path.Combine(_Folder, "pages/replacebeetwin.htm")));
            Assert.Equal("<HEAD><title>old</title></HEAD>", File.ReadAllText(Path.Combine(_Folder, "pages/replacetext.htm")));
            Assert.Equal(4, Directory.GetFiles(Path.Combine(_Folder, "pages"), "*.bcp").Length);

            new InstallerFileEditor().UndoEditFiles(instructions);
            foreach (string[] edit in edits)
                Assert.Equal(original, File.ReadAllText(Path.Combine(_Folder, "pages/" + edit[0] + ".htm")));
        }

        [Fact]
        public void UndoEditFilesTakesBackChainedEditsInReverseAndSkipsAMissingText()
        {
            string target = Write("pages/chain.htm", "<head></head>");
            string instructions = Path.Combine(_Folder, "chain");
            // Edit 2 inserts after the <m> that edit 1 added, so undo must take the edits back in
            // reverse order. Edit 3 looks for <body>, which the page lacks.
            string[][] edits = { new[] { "1", "insertafter", "<head>", "<m>" }, new[] { "2", "insertafter", "<m>", "<n>" }, new[] { "3", "insertbefore", "<body>", "<x/>" } };
            foreach (string[] edit in edits)
                Write("chain/" + edit[0] + ".txt", "[destinationpath start][CommonFiles]" + target.Replace('/', '\\') + "[destinationpath end]\n[type start]" + edit[1]
                    + "[type end]\n[destinationtext start]" + edit[2] + "[destinationtext end]\n[sourcetext start]" + edit[3] + "[sourcetext end]\n");

            InstallerFileEditor editor = new InstallerFileEditor();
            editor.EditFiles(instructions);
            Assert.StartsWith("<head><m>", File.ReadAllText(target));
            editor.UndoEditFiles(instructions);
            Assert.Equal("<head></head>", File.ReadAllText(target));
        }

        [Fact]
        public void ResourceReaderGivesEmptyTextForAMissingKey()
        {
            ResourceReader reader = new ResourceReader("LorleVo.SharePoint.DocumentScan.strings", typeof(LorleVo.SharePoint.DocumentScan.Scan).Assembly, 1033);
            Assert.Equal("Scan", reader.GetString("Button_Scan"));
            // A key that the resources lack gives an empty string rather than null.
            Assert.Equal("", reader.GetString("No_Such_Key"));
        }
    }
}
