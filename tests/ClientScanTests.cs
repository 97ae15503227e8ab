/*
 * Checks the scanner client control against a two-page feeder folder: a single scan and a multi
 * scan, the XML that wraps a scanned file, and the refusal of paths outside the scan folder. The
 * tests read the scanned files back and compare their bytes with the control's output.
 */
using System;
using System.IO;
using System.Xml;
using CalleRa;
using Xunit;

namespace Tests
{
    public class ClientScanTests
    {
        readonly LorlevoScan _Scanner = new LorlevoScan();

        /// <summary>A scanner feeder of two pages.</summary>
        public ClientScanTests()
        {
            // xUnit builds a new instance for each test, so each test gets its own GUID-named
            // feeder, and TWAIN_FEEDER points the scanner at it.
            string feeder = Path.Combine(Path.GetTempPath(), "lorlevo-feeder-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(feeder);
            File.WriteAllText(Path.Combine(feeder, "page1.png"), "first page");
            File.WriteAllText(Path.Combine(feeder, "page2.png"), "second page");
            Environment.SetEnvironmentVariable("TWAIN_FEEDER", feeder);
        }

        [Fact]
        public void SingleScanGivesOnePageAndMultiScanEveryPage()
        {
            string[] single = _Scanner.GetScanData(false).Split('|');
            Assert.Equal(new[] { "page1.png" }, Array.ConvertAll(single, Path.GetFileName));
            // A single scan gives one path with no '|' in it, and that file must lie directly in a
            // folder named LorlevoScan.
            Assert.Equal("LorlevoScan", Path.GetFileName(Path.GetDirectoryName(single[0])));
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(single[0])), _Scanner.GetFileData(single[0]));

            string[] multi = Array.ConvertAll(_Scanner.GetScanData(true).Split('|'), Path.GetFileName);
            // The names are sorted before the comparison, so the test does not depend on the order
            // in which GetScanData lists the pages.
            Array.Sort(multi);
            Assert.Equal(new[] { "page1.png", "page2.png" }, multi);
        }

        [Fact]
        public void GetFileXmlWrapsTheDataWithTheFileName()
        {
            string file = _Scanner.GetScanData(false);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(_Scanner.GetFileXml(file));

            Assert.Equal("Content", xml.DocumentElement.Name);
            Assert.Equal(file, xml.DocumentElement.GetAttribute("filename"));
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(file)), xml.DocumentElement.InnerText);
        }

        [Fact]
        public void FilesOutsideTheScanFolderAreRefused()
        {
            string scanned = _Scanner.GetScanData(false);
            // This file's name starts with LorlevoScan, but the file lies beside the scan folder
            // rather than inside it, so it must still be refused.
            string sibling = Path.GetFullPath("LorlevoScanOther.png");
            File.WriteAllText(sibling, "not scanned");

            // The ../ climbs out of the scan folder. GetFileData, GetFileXml and
            // ReadFileToBase64String must each throw UnauthorizedAccessException.
            Assert.Throws<UnauthorizedAccessException>(() => _Scanner.GetFileData(Path.Combine(Path.GetDirectoryName(scanned), "../Tests.dll")));
            Assert.Throws<UnauthorizedAccessException>(() => _Scanner.GetFileXml(Path.GetFullPath("Tests.dll")));
            Assert.Throws<UnauthorizedAccessException>(() => _Scanner.ReadFileToBase64String(sibling));
        }
    }
}
