/*
 * Serves the _layouts pages from a live local host over a fresh install and checks them over HTTP.
 * The checks cover the toolbar script, finding the list for the scan form, storing posted scans
 * with their fields, error reports and the expired-trial notice. The class fixture is built once
 * for all these tests: it installs, points SHAREPOINT_WEB at a temporary web folder and starts the
 * host with a bash script, then stops the host on dispose. All the tests write into the one
 * library folder, so each uses its own file names.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using LorleVo.SharePoint.DocumentScan;
using LorleVo.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>A fresh install served the README's way, over a web folder holding "Shared Documents".</summary>
    public sealed class LayoutsHost : IDisposable
    {
        /// <summary>
        /// The GUID-named parent folder becomes the web, and Shared Documents is its only sub
        /// folder and so its only document library.
        /// </summary>
        public readonly string Library = Path.Combine(Path.GetTempPath(), "lorlevo-web-" + Guid.NewGuid().ToString("N"), "Shared Documents");
        readonly string _Host = Path.Combine(SharePointRoot.Repository(), "host");

        public LayoutsHost()
        {
            SharePointRoot.Clear();
            Assert.Equal(0, SharePointRoot.Setup("install"));
            Directory.CreateDirectory(Library);
            Environment.SetEnvironmentVariable("SHAREPOINT_WEB", Path.GetDirectoryName(Library));
            // If the start script does not exit with 0, the fixture fails, and with it every test
            // in the class.
            Assert.Equal(0, SharePointRoot.Run("bash", "\"" + _Host + "/start\""));
        }

        public void Dispose()
        {
            SharePointRoot.Run("bash", "\"" + _Host + "/stop\"");
        }
    }

    public class PagesTests : IClassFixture<LayoutsHost>
    {
        const string Layouts = "http://127.0.0.1:8090/_layouts/LorleVo.Scan/";
        const string ScanPage = Layouts + "Scan.aspx?ScanListName=Shared%20Documents&Source=http%3A%2F%2Fsite%2Fdocs.aspx";
        const string Form = "name=\"destination\" value=\"Shared Documents\"";
        readonly LayoutsHost _Host;

        public PagesTests(LayoutsHost host)
        {
            _Host = host;
        }

        static string Get(string url)
        {
            using (WebClient client = new WebClient())
                return client.DownloadString(url);
        }

        /// <summary>Posts back as the page's script does, with the list form's fields.</summary>
        static string Post(string url, string imageData, string fileName, bool overwrite)
        {
            // These are the fields that ListFormWebPart renders (destination, overwrite and
            // Title), plus ImageData and FileName, which carry the base64 image and its name.
            NameValueCollection form = new NameValueCollection
            {
                { "__VIEWSTATE", "" }, { "ImageData", imageData }, { "FileName", fileName }, { "destination", "Shared Documents" },
                { "overwrite", overwrite ? "true" : "false" }, { "urn:schemas-microsoft-com:office:office#Title", "Scanned page" },
            };
            using (WebClient client = new WebClient())
                return Encoding.UTF8.GetString(client.UploadValues(url, form));
        }

        [Fact]
        public void ScanJsWritesTheToolbarScriptWithTheCulturesStrings()
        {
            string script = Get(Layouts + "Scan_JS.aspx?LCID=1033");
            Assert.Contains("var g_ScanDocumentMenuItem = \"Scan Document\";", script);
            Assert.Contains("/_layouts/LorleVo.Scan/Scan.aspx", script);
        }

        [Fact]
        public void ScanFindsTheListByTitleElseByRootFolderName()
        {
            Assert.Contains(Form, Get(ScanPage));
            // A lowercase title still finds the library, and a name that matches no list gives a
            // page without the form.
            Assert.Contains(Form, Get(Layouts + "Scan.aspx?ScanListName=shared%20documents"));
            Assert.DoesNotContain("name=\"destination\"", Get(Layouts + "Scan.aspx?ScanListName=Pictures"));
        }

        [Fact]
        public void ScanPostbackStoresTheFileWithItsFieldsAndGoesToSource()
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            string page = Post(ScanPage, Convert.ToBase64String(png), "scan.png", true);

            Assert.Contains("window.location.href = \"http://site/docs.aspx\"", page);
            // The page writes its error flag into a script comparison. "0" means the store
            // succeeded, and the bad base64 post below gives "1".
            Assert.Contains("if (\"0\" == \"1\")", page);
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(_Host.Library, "scan.png")));
            Assert.Contains("Title=Scanned page", File.ReadAllText(Path.Combine(_Host.Library, "scan.png.fields")));
        }

        [Fact]
        public void ScanPostbackReportsAnExistingFileAndDataThatIsNotBase64()
        {
            File.WriteAllText(Path.Combine(_Host.Library, "kept.png"), "kept");

            // The existing-file error reaches the page HTML-encoded, with its quotes written as
            // &#39;. Because overwrite is false, kept.png must keep its old text.
            Assert.Contains("A file with the name &#39;kept.png&#39; already exists.", Post(ScanPage, "AAAA", "kept.png", false));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(_Host.Library, "kept.png")));
            string page = Post(ScanPage, "not base64!", "other.png", true);
            Assert.Contains("if (\"1\" == \"1\")", page);
            // Data that is not base64 must leave no file behind, even with overwrite set.
            Assert.False(File.Exists(Path.Combine(_Host.Library, "other.png")));
        }

        [Fact]
        public void Scan1PostbackStoresTheFile()
        {
            string page = Post(Layouts + "Scan1.aspx?Source=back.aspx", Convert.ToBase64String(new byte[] { 7, 8 }), "plain.png", true);

            Assert.Contains("window.location.href = \"back.aspx\"", page);
            Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(Path.Combine(_Host.Library, "plain.png")));
        }

        [Fact]
        public void ScanShowsTheExpiredNoticeAndNoFormAfterTheTrial()
        {
            Constants constants = new Constants();
            // Dating the trial file TrialDaysAmount + 1 days back makes the trial expired. For
            // example, with 30 trial days the file is dated 31 days ago.
            File.SetLastWriteTime(constants.TrialFileName, DateTime.Now.AddDays(-constants.TrialDaysAmount - 1));
            try
            {
                string page = Get(ScanPage);
                Assert.Contains(constants.TrialExpired, page);
                Assert.DoesNotContain(Form, page);
            }
            finally
            {
                // A new trial file for the tests after this one.
                File.Delete(constants.TrialFileName);
                new Trial(constants).CreateTrialFile();
            }
        }
    }
}
